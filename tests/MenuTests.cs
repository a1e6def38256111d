/*
 * Checks the main menu: PlayerPrefs.txt read into playerInfo, the music object made once and kept
 * through a scene change, and the tile, fade and position effects running behind it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests {
	[Fact]
	public void MenuLoadsPlayerInfoWithLevelOneOpen() {
		Play.Start("coins=7\nlvl3=1\n");
		Play.Run("frames 1");
		gManager.PlayerInfo info = Play.Get<gManager>("Manager").playerInfo;
		Assert.Equal(7, info.coins);
		// lvl3=1 opens level 3, level 1 is opened and saved as lvl1=1, and level 2 stays closed.
		Assert.Equal(new[] { 1, 0, 1 }, info.levelOpened);
		Assert.Contains("lvl1=1", File.ReadAllLines("PlayerPrefs.txt"));
	}

	[Fact]
	public void MusicIsMadeOnceAndKeptThroughALevelLoad() {
		Play.Start();
		string shown = Play.Run("frames 5", "press Manager LoadMenu", "frames 30", "show");
		Assert.StartsWith("level level", shown);
		Assert.Single(Engine.Objects, go => go.name == "__DONOTDELE(Clone)");
	}

	[Fact]
	public void RoaderLaysATileEveryFifthOfASecond() {
		Play.Start();
		Play.Run("frames 30");
		Assert.Equal(4, Engine.Objects.Count(go => go.name == "Tile(Clone)"));
	}

	[Fact]
	public void FadeDestroyFadesATileAndRemovesItAfterItsTime() {
		Play.Start();
		Play.Run("frames 10");
		GameObject tile = GameObject.Find("Tile(Clone)");
		Play.Run("frames 50");
		Assert.InRange(tile.GetComponent<MeshRenderer>().material.color.a, 0.01f, 0.99f);
		Play.Run("frames 15");
		// A destroyed object compares equal to null, so this checks that the tile was removed.
		Assert.True(tile == null);
	}

	[Fact]
	public void PositionChangerMovesItsObjectAmongItsPlaces() {
		Play.Start();
		var changer = Play.Get<PositionChanger>("PositionChanger");
		var seen = new HashSet<Vector3>();
		for (int i = 0; i < 40; i++) {
			Play.Run("frames 15");
			seen.Add(changer.obj.position);
		}
		Assert.True(seen.Count > 1);
		// Every position seen must equal the position of one of the changer's pos transforms.
		Assert.All(seen, p => Assert.Contains(changer.pos, place => place.position.Equals(p)));
	}
}
