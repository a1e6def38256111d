// Drives the game as a player would: through the example's levels and commands.
using System.IO;
using System.Linq;
using UnityEngine;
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
}
