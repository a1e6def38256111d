/*
 * Plays level 1 and checks turrels from purchase to sale. Buying lights the free cells and tapping
 * one places a turrel and takes its price. Too little money lights nothing and turns the icons
 * red. Shots damage by bot type, the freezer slows a bot that then recovers, rockets hit or time
 * out, and a kill pays only once. The select menu's upgrade and sell prices and the camera's drag
 * and pinch limits come last. Bots gathers the gBot of each object tagged Enemy.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TurrelTests {
	static IEnumerable<gBot> Bots() {
		return GameObject.FindGameObjectsWithTag("Enemy").Select(go => go.GetComponent<gBot>());
	}

	[Fact]
	public void BuyingLightsTheFreeCellsAndTappingOnePlacesTheTurrel() {
		Play.ToGame();
		Play.Run("press GameManager AddTurrelMode 0", "frames 10");
		Assert.Equal(6, Play.All("l_y").Count(light => light.activeInHierarchy));
		float alpha = Play.All("l_y")[0].GetComponent<SpriteRenderer>().color.a;
		Play.Run("frames 10", "tap cell2", "frames 1");
		// The light's alpha differs eleven frames later, so the lights are animated.
		Assert.NotEqual(alpha, Play.All("l_y")[0].GetComponent<SpriteRenderer>().color.a);
		Assert.Equal(GameObject.Find("cell2").transform.position, GameObject.Find("turrel0(Clone)").transform.position);
		// Money drops from 300 to 250, so turrel 0 costs 50.
		Assert.Equal("250$", Play.Get<Text>("Money").text);
		Assert.DoesNotContain(Play.All("l_y"), light => light.activeInHierarchy);
		Play.Run("press GameManager AddTurrelMode 0");
		// cell2 is now taken, so one light fewer is lit.
		Assert.Equal(5, Play.All("l_y").Count(light => light.activeInHierarchy));
	}

	[Fact]
	public void TooLittleMoneyLightsNothingAndTurnsTheIconsRed() {
		gGameManager game = Play.ToGame();
		Play.Run("press GameManager AddTurrelMode 3", "tap cell1", "press GameManager AddTurrelMode 3", "tap cell3", "press GameManager AddTurrelMode 3");
		Assert.DoesNotContain(Play.All("l_y"), light => light.activeInHierarchy);
		// Two turrel 3 purchases leave 60 of 300, so each costs 120, and the third press lights
		// nothing.
		Assert.Equal(60, game.playerMoney);
		// With 60 left, turrels 0 and 2 stay green and turrels 1 and 3 turn red; turrel 1 costs
		// 80, as the kill test's money shows.
		Assert.Equal(new[] { 1f, 0, 1, 0 }, game.turSprite.Select(icon => icon.color.g));
		Assert.Equal(new[] { 1f, 0, 1, 0 }, game.turText.Select(text => text.color.g));
	}

	[Fact]
	public void ShotsDoDamageByTheBotsType() {
		Play.ToGame();
		Play.Run("press GameManager AddTurrelMode 1", "tap cell2");
		var health = new Dictionary<gBot, int>();
		var hits = new HashSet<(string, int)>();
		Play.Until(() => {
			foreach (gBot bot in Bots()) {
				// A hit is a drop in health between two frames that leaves the bot alive, so
				// killing blows are not counted; the set keeps one entry per bot type and damage.
				if (health.TryGetValue(bot, out int before) && bot.health < before && bot.health > 0) hits.Add((bot.botType, before - bot.health));
				health[bot] = bot.health;
			}
			return hits.Count == 2;
		});
		Assert.Equal(new[] { ("Unit", 4), ("Air", 10) }, hits);
	}

	[Fact]
	public void TheFreezerSlowsABotThatThenRecovers() {
		Play.ToGame();
		Play.Run("press GameManager AddTurrelMode 2", "tap cell2");
		gBot bot = Play.First("bot0(Clone)");
		Play.Run("frames 2");
		float speed = bot.speed;
		Play.Until(() => bot.freezy > 0);
		// The freeze is about 10 when it is first seen.
		Assert.InRange(bot.freezy, 9.9f, 10);
		Play.Run("frames 90");
		// While frozen, the agent runs at 35 to 90 percent of its earlier speed; after the freeze
		// ends it returns to within 4 percent above it.
		Assert.InRange(bot.GetComponent<NavMeshAgent>().speed, 0.35f * speed, 0.9f * speed);
		Play.Until(() => bot.freezy <= 0);
		Play.Run("frames 40");
		Assert.InRange(bot.GetComponent<NavMeshAgent>().speed, speed, speed * 1.04f);
	}

	[Fact]
	public void RocketsHitTheirTargetOrExplodeAfterThreeSeconds() {
		Play.ToGame();
		Play.Run("press GameManager AddTurrelMode 3", "tap cell2");
		gBot bot = Play.First("bot0(Clone)");
		Play.Until(() => Play.All("rocket(Clone)").Length > 0);
		Play.Until(() => Play.All("rocket(Clone)").Length == 0);
		Assert.Equal(0, bot.health);
		// By the time no rocket is left, bot0 is dead and two explosion clones exist.
		Assert.Equal(2, Play.All("explosion(Clone)").Length);
		Play.Until(() => Play.All("rocket(Clone)").Length > 0);
		var rocket = Play.All("rocket(Clone)")[0].GetComponent<gBullet>();
		rocket.target = null;
		// Without a target and pitched to face straight up, the rocket hits nothing and must time
		// out, still there after 88 frames and gone after 91.
		rocket.transform.rotation = Quaternion.Euler(-90, 0, 0);
		Play.Run("frames 88");
		Assert.True(rocket != null);
		Play.Run("frames 3");
		Assert.True(rocket == null);
	}

	[Fact]
	public void TwoRocketsReachingABotInOneStepPayForItOnce() {
		gGameManager game = Play.ToGame();
		Play.Run("press GameManager AddTurrelMode 3", "tap cell2");
		gBot bot = Play.First("bot0(Clone)");
		Play.Until(() => Play.All("rocket(Clone)").Length > 0);
		GameObject rocket = Play.All("rocket(Clone)")[0];
		rocket.transform.position = bot.transform.position;
		// The rocket is moved onto the bot and cloned, so two rockets reach it in the same step.
		Object.Instantiate(rocket);
		gBot[] alive = Bots().Where(b => b.health > 0).ToArray();
		int money = game.playerMoney;
		Play.Run("frames 2");
		Assert.Equal(0, bot.health);
		// Money may rise only by the pay of bots that went from alive to dead, each counted once.
		Assert.Equal(money + alive.Where(b => b.health == 0).Sum(b => b.money), game.playerMoney);
	}

	[Fact]
	public void KilledBotsPayAndLeaveExplosionsAndCorpsesThatFade() {
		gGameManager game = Play.ToGame();
		Play.Run("press GameManager AddTurrelMode 0", "tap cell2", "press GameManager AddTurrelMode 1", "tap cell3");
		Play.First("bot0(Clone)");
		Play.Until(() => Play.All("bot0(Clone)").Any(go => go.GetComponent<gBot>().health == 0));
		gBot unit = Play.All("bot0(Clone)").Select(go => go.GetComponent<gBot>()).First(bot => bot.health == 0);
		// 300 - 50 for turrel 0 - 80 for turrel 1 + 10 for the killed Unit bot gives 180.
		Assert.Equal(170 + 10, game.playerMoney);
		Play.Run("frames 2");
		Assert.StartsWith("Death_0", unit.anim.playing);
		GameObject explosion = Assert.Single(Play.All("explosion(Clone)"));
		Play.Run("frames 60");
		Assert.True(unit == null && explosion == null);
		gBot air = Play.First("bot1(Clone)");
		Play.Until(() => air == null);
		GameObject corpse = Assert.Single(Play.All("corpse1(Clone)"));
		Play.Run("frames 100");
		Assert.True(corpse == null);
	}

	[Fact]
	public void SelectingATurrelOpensItsMenuToUpgradeAndSell() {
		gGameManager game = Play.ToGame();
		Play.Run("press GameManager AddTurrelMode 0", "tap cell2", "tap cell2");
		// Tapping the occupied cell a second time selects its turrel.
		Assert.Equal(("SELL 12$", "UPGRADE 50$"), (Play.Get<Text>("SellText").text, Play.Get<Text>("UpgradeText").text));
		Assert.Equal(GameObject.Find("cell2").transform, GameObject.Find("l_r").transform.parent);
		Play.Run("press GameManager Upgrade");
		gTurrel turrel = game.selectedTurrel;
		Assert.Equal((1, 16, 1.2f, 200), (turrel.lvl, turrel.forceUnit, turrel.speed, game.playerMoney));
		Play.Run("press GameManager Upgrade", "press GameManager Upgrade", "press GameManager Upgrade");
		// From 250, the first upgrade costs 50, leaving 200, and the next two cost 160 in all,
		// leaving 40; at level 3 the fourth press is refused.
		Assert.Equal((3, 40, "FULL UPGRADE"), (turrel.lvl, game.playerMoney, Play.Get<Text>("UpgradeText").text));
		Play.Run("press GameManager Sell", "frames 1");
		// The sale returns 12 + 25 per level, here 12 + 75 = 87.
		Assert.Equal(40 + 12 + 25 * 3, game.playerMoney);
		Assert.True(turrel == null);
		Assert.Null(GameObject.Find("SelectMenu"));
	}

	[Fact]
	public void UpgradeIsRefusedForWantOfMoneyAndUnselectClosesTheMenu() {
		gGameManager game = Play.ToGame();
		Play.Run("press GameManager AddTurrelMode 3", "tap cell1", "press GameManager AddTurrelMode 3", "tap cell3", "tap cell3", "press GameManager Upgrade");
		// The turrel stays at level 0 with 60 money, and the upgrade label turns red.
		Assert.Equal((0, 60), (game.selectedTurrel.lvl, game.playerMoney));
		Assert.Equal(0, Play.Get<Text>("UpgradeText").color.g);
		Play.Run("press GameManager Unselect");
		Assert.Null(GameObject.Find("SelectMenu"));
	}

	[Fact]
	public void DragPansTheCameraAgainstTheFingerWithinItsBounds() {
		Play.ToGame();
		Transform view = Camera.main.transform;
		Play.Run("drag 640 300 640 400");
		Assert.Equal("(0.0, 50.0, -10.0)", view.position.ToString());
		Play.Run("pinch 100", "drag 900 500 300 300");
		Assert.Equal("(11.4, 50.0, 1.1)", view.position.ToString());
		Play.Run("drag 640 10 640 400");
		// This drag leaves the position unchanged.
		Assert.Equal("(11.4, 50.0, 1.1)", view.position.ToString());
	}

	[Fact]
	public void PinchZoomsWithinItsBounds() {
		Play.ToGame();
		Play.Run("pinch 100");
		Assert.Equal(40, Camera.main.fieldOfView, 0.01f);
		Play.Run("pinch -500");
		// -500 would pass 60, so 60 is the upper limit; two pinches of 400 stop at the lower
		// limit, 25.
		Assert.Equal(60, Camera.main.fieldOfView);
		Play.Run("pinch 400", "pinch 400");
		Assert.Equal(25, Camera.main.fieldOfView);
	}
}
