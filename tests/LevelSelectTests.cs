/*
 * Checks the level select reached from the menu: which levels show as open from the lvlN keys in
 * PlayerPrefs.txt, how the scrollbar settles on a level, loading an open level through the loading
 * screen, refusing a locked one, and the loading scene picking the level stored under
 * currentLevel.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelSelectTests {
	static void ToLevelSelect(string prefs) {
		Play.Start(prefs);
		Play.Run("press Manager LoadMenu", "frames 30");
	}

	[Fact]
	public void SavedProgressShowsLevelTwoOpenAndThreeLocked() {
		ToLevelSelect("lvl2=1");
		Assert.Null(GameObject.Find("lockedText1"));
		Assert.NotNull(GameObject.Find("lockedText2"));
		Assert.Equal(1, Play.Get<Image>("lvl1IMG").color.g);
		Assert.NotEqual(1, Play.Get<Image>("lvl2IMG").color.g);
	}

	[Fact]
	public void ScrollbarEasesToTheNearestStepOnceTheFingerIsUp() {
		ToLevelSelect("");
		Play.Run("set Scrollbar 0.6", "frames 60");
		// Released at 0.6, the bar eases to the nearest step, 0.5, which is level index 1;
		// Play.ToGame uses the same (level - 1) / 2 steps.
		Assert.Equal(0.5f, Play.Get<Scrollbar>("Scrollbar").value, 0.01f);
		Assert.Equal(1, Play.Get<gManager>("Manager").CURRENT_LEVEL);
	}

	[Fact]
	public void AnOpenLevelLoadsThroughTheLoadingScreen() {
		ToLevelSelect("lvl2=1");
		string loading = Play.Run("set Scrollbar 0.6", "frames 10", "press Manager LoadLevelFromMenu", "frames 22", "show");
		Assert.StartsWith("level loading", loading);
		// The label must show a percentage from 1 to 99 partway through loading.
		Assert.Matches("\"Loading, please wait...[1-9][0-9]?%\"", loading);
		Play.Run("frames 60");
		Assert.Equal("game2", Engine.LevelName);
		Assert.Contains("currentLevel=2", File.ReadAllLines("PlayerPrefs.txt"));
	}

	[Fact]
	public void ALockedLevelStaysPut() {
		ToLevelSelect("lvl2=1");
		Play.Run("set Scrollbar 0.9", "frames 10", "press Manager LoadLevelFromMenu", "frames 60");
		Assert.Equal("level", Engine.LevelName);
		Assert.DoesNotContain("currentLevel=3", File.ReadAllLines("PlayerPrefs.txt"));
	}

	[Theory]
	[InlineData(1, "game")]
	[InlineData(3, "game3")]
	[InlineData(4, "loading")]
	public void LoaderLoadsTheStoredLevel(int stored, string expected) {
		Play.Start("currentLevel=" + stored);
		Application.LoadLevel("loading");
		Play.Run("frames 60");
		Assert.Equal(expected, Engine.LevelName);
	}

	[Fact]
	public void ProgressOutlivesTheProgram() {
		ToLevelSelect("lvl2=1");
		Play.Run("set Scrollbar 0.6", "frames 10", "press Manager LoadLevelFromMenu", "frames 5");
		// Starting again in the same folder reads PlayerPrefs.txt back, so currentLevel 2 must
		// already have been saved there.
		Host.Start();
		Play.Run("frames 1");
		Assert.Equal(2, Play.Get<gManager>("Manager").playerInfo.currentLevel);
	}
}
