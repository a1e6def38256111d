// Drives the game as a player would: through the example's levels and commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play {
	// Starts the game at the menu in a new folder whose PlayerPrefs.txt holds prefs.
	public static void Start(string prefs = "") {
		Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
		File.WriteAllText("PlayerPrefs.txt", prefs);
		Host.Start();
	}

	public static string Run(params string[] commands) {
		return string.Concat(commands.Select(Host.Run));
	}

	public static T Get<T>(string name) {
		return GameObject.Find(name).GetComponent<T>();
	}

	// From the menu through the level select and the loading screen into game level 1, 2 or 3.
	public static gGameManager ToGame(int level = 1) {
		Start(level > 1 ? "lvl" + level + "=1" : "");
		Run("press Manager LoadMenu", "frames 30", "set Scrollbar " + (level - 1) / 2f, "frames 20", "press Manager LoadLevelFromMenu", "frames 70");
		return gGameManager.Instance;
	}

	public static GameObject[] All(string name) {
		return Engine.Objects.Where(go => go.name == name).ToArray();
	}

	// Waits for the first bot of that name on the field.
	public static gBot First(string name) {
		Until(() => All(name).Length > 0);
		return All(name)[0].GetComponent<gBot>();
	}

	public static void Until(Func<bool> done) {
		for (int i = 0; i < 3000 && !done(); i++) Engine.Frame();
	}
}
