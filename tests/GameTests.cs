/*
 * Plays game level 1, or level 2 in one case, through the Play helper and checks wave timing and
 * text, bot spawns and health, the bots' route, the health bar, losing, winning, the speed and
 * pause buttons, shadows, ads, and leaving or restarting the level. Each test starts in a fresh
 * folder with its own PlayerPrefs.txt by way of Play.ToGame. It advances frames with Play.Until or
 * Play.Run commands and reads state from gGameManager.Instance, named GameObjects and their
 * components. Play.Until gives up silently after 3000 frames, so a condition that never comes true
 * shows only as a failing assert after it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameTests {
	[Fact]
	public void WavesBringBotsOutAtTheFirstWaypointAndTheWaveTextCountsDown() {
		gGameManager game = Play.ToGame();
		Play.Until(() => game._wtime > 1.5f);
		Play.Run("frames 10");
		Assert.Equal("wave 0/4  next wave 1s", Play.Get<Text>("Wave").text);
		// Play.First keeps stepping frames until a bot0 clone exists, so the countdown has reached
		// 0s by the next assert.
		gBot bot = Play.First("bot0(Clone)");
		Assert.Equal("wave 0/4  next wave 0s", Play.Get<Text>("Wave").text);
		Assert.Equal(game.firstPoint.position, bot.transform.position);
		Assert.Equal(20 - 2, bot.health);
	}

	[Fact]
	public void BotHealthRisesByWaveAndLevel() {
		Play.ToGame(2);
		// The expected health works out to 30 + 5 + 2 = 37 for the first bot1 clone on level 2.
		Assert.Equal(30 + (1 * 7 - 2) + (2 - 1) * 2, Play.First("bot1(Clone)").health);
	}

	[Fact]
	public void TheFifthWaveShowsAnAd() {
		gGameManager game = Play.ToGame();
		// Raised so that bots reaching the base do not bring health to zero, which loses the game,
		// before the waves run out.
		game.playerHealth = 1000;
		Play.Until(() => game.waves[3].isFinished);
		Assert.Equal(1, Time.timeScale);
		Play.Until(() => game.waves[4].isActive || game.waves[4].isFinished);
		Assert.Equal(0, Time.timeScale);
		Assert.NotNull(GameObject.Find("PauseText"));
	}

	[Fact]
	public void BotsWalkTheWaypointsAndHurtTheBase() {
		gGameManager game = Play.ToGame();
		Play.Until(() => Play.All("bot0(Clone)").Length == 2);
		var bot = Play.All("bot0(Clone)")[0].GetComponent<gBot>();
		var targets = new List<string>();
		// A destroyed bot compares equal to null, so the loop records the bot's target name each
		// frame until it is gone; Distinct keeps the first-seen order, so the assert checks the
		// order of the route.
		while (bot != null) {
			targets.Add(bot.target == null ? "none" : bot.target.gameObject.name);
			Play.Run("frames 1");
		}
		Assert.Equal(new[] { "wayPoint1", "wayPoint2", "wayPoint3", "wayPoint4", "Base", "none" }, targets.Distinct());
		Play.Run("frames 30");
		Assert.Equal("health: 6", Play.Get<Text>("Health").text);
	}

	[Fact]
	public void AHitShowsTheHealthBarForThreeSeconds() {
		Play.ToGame();
		Play.Until(() => Play.All("bot0(Clone)").Length == 2);
		Play.Run("frames 2");
		var bot = Play.All("bot0(Clone)")[0].GetComponent<gBot>();
		// A bot0 starts with 18 health, so 9 damage leaves 9 of 18 and a fill of 0.5.
		bot.Damage(9);
		Play.Run("frames 5");
		Assert.Equal(1, bot.canvaHealth.img.color.a);
		Assert.Equal(0.5f, bot.canvaHealth.img.fillAmount);
		Play.Run("frames 120");
		Assert.Equal(0, bot.canvaHealth.img.color.a);
	}

	[Fact]
	public void HealthAtZeroLoses() {
		Play.ToGame();
		Play.Until(() => GameObject.Find("LosePanel") != null);
		Assert.Equal("health: 0", Play.Get<Text>("Health").text);
		Assert.Equal(0, Time.timeScale);
		Assert.True(Play.Get<AudioSource>("sndLOSE").enabled);
	}

	[Fact]
	public void ClearingEveryWaveWinsAndOpensTheNextLevel() {
		gGameManager game = Play.ToGame();
		game.playerHealth = 1000;
		Play.Until(() => game.waves[4].isFinished);
		// One press sets the time scale to 2, as ChangeTimeGoesFromOneToTwoToPauseAndBack shows,
		// and this shortens the wait for the win.
		Play.Run("press GameManager ChangeTime");
		Play.Until(() => GameObject.Find("WinPanel") != null);
		Assert.Equal(0, Time.timeScale);
		Assert.True(Play.Get<AudioSource>("sndWON").enabled);
		// The win stores lvl2=1, and the level select then no longer shows lockedText1.
		Assert.Contains("lvl2=1", File.ReadAllLines("PlayerPrefs.txt"));
		Play.Run("press GameManager LoadSelectMapMenu", "frames 2");
		Assert.Null(GameObject.Find("lockedText1"));
	}

	[Fact]
	public void BotTimeAdderAddsABotEveryDelay() {
		gGameManager game = Play.ToGame();
		Play.Until(() => game._wtime > 14.9f);
		int enemies = GameObject.FindGameObjectsWithTag("Enemy").Length;
		Play.Run("frames 10");
		Assert.Equal(2, game.count);
		Assert.Equal(enemies + 1, GameObject.FindGameObjectsWithTag("Enemy").Length);
	}

	[Fact]
	public void ChangeTimeGoesFromOneToTwoToPauseAndBack() {
		Play.ToGame();
		var shown = new List<string>();
		for (int i = 0; i < 3; i++) {
			Play.Run("press GameManager ChangeTime");
			// Each entry joins the time scale, the TimeScale label and whether PauseText exists:
			// "2x2False" is scale 2 with label "x2", and "0True" is scale 0 with an empty label
			// and the pause text shown.
			shown.Add(Time.timeScale + Play.Get<Text>("TimeScale").text + (GameObject.Find("PauseText") != null));
		}
		Assert.Equal(new[] { "2x2False", "0True", "1x1False" }, shown);
		Play.Run("press GameManager SetPause");
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void ShadowOnSwitchesTheLightsShadows() {
		Play.ToGame();
		Play.Run("press GameManager ShadowOn");
		Assert.Equal(LightShadows.Hard, Play.Get<Light>("Light").shadows);
		Play.Run("press GameManager ShadowOn");
		Assert.Equal(LightShadows.None, Play.Get<Light>("Light").shadows);
	}

	[Fact]
	public void AdsPauseAndTheRewardedAdGivesMoney() {
		gGameManager game = Play.ToGame();
		Play.Run("press myADS ShowAd");
		Assert.Equal(0, Time.timeScale);
		Play.Run("press GameManager ChangeTime", "press myADS ShowRewAd");
		Assert.Equal(0, Time.timeScale);
		// Money starts at 300, as the restart test shows, so the rewarded ad adds 30.
		Assert.Equal(330, game.playerMoney);
	}

	[Fact]
	public void NavigationLeavesOrRestartsTheLevel() {
		gGameManager game = Play.ToGame();
		Assert.Empty(Play.All("__DONOTDELE(Clone)"));
		Play.Until(() => game.playerHealth < 10);
		Play.Run("press GameManager RestartLevel", "frames 1");
		Assert.Equal("game", Engine.LevelName);
		Assert.NotSame(game, gGameManager.Instance);
		// The restarted level starts fresh: health 10, money 300 and 2 as the first entry of the
		// first wave's bots.
		Assert.Equal((10, 300, 2), (gGameManager.Instance.playerHealth, gGameManager.Instance.playerMoney, gGameManager.Instance.waves[0].bots[0]));
		Play.Run("press GameManager LoadMenu", "frames 1");
		Assert.Equal("menu", Engine.LevelName);
	}
}
