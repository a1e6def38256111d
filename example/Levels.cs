// The levels in build order, built in code as the game's scenes hold them.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Levels {
	public static void Register() {
		Engine.AddLevel("menu", Menu);
		Engine.AddLevel("level", () => { });
	}

	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component, new() {
		return Make(name, parent).AddComponent<T>();
	}

	// Prefabs are kept under an inactive holder, so that they are neither updated nor found.
	static GameObject Prefabs() {
		GameObject holder = Make("Prefabs");
		holder.SetActive(false);
		return holder;
	}

	static gManager Manager() {
		Add<Camera>("Main Camera").gameObject.tag = "MainCamera";
		var manager = Add<gManager>("Manager");
		manager.imgFader = Add<Image>("Fader");
		manager.playerInfo = new gManager.PlayerInfo { levelOpened = new int[3] };
		return manager;
	}

	static void Sound(GameObject prefabs) {
		GameObject music = Make("__DONOTDELE", prefabs);
		music.AddComponent<DontDeleter>();
		music.AddComponent<AudioSource>();
		Add<gSndAdder>("Sound").obj = music;
	}

	static void Menu() {
		Manager();
		GameObject prefabs = Prefabs();
		Sound(prefabs);
		GameObject tile = Make("Tile", prefabs);
		tile.AddComponent<MeshRenderer>();
		tile.AddComponent<FadeDestroy>().time = 2;
		var roader = Make("Roader", null, 0, 0, 10).AddComponent<gRoader>();
		roader.tile = tile;
		var changer = Add<PositionChanger>("PositionChanger");
		changer.obj = roader.transform;
		changer.pos = new[] { Make("Place1", null, -10, 0, 0).transform, Make("Place2", null, 0, 0, 10).transform, Make("Place3", null, 10, 0, 0).transform };
	}
}
