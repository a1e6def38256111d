// The levels in build order, built in code as the game's scenes hold them.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Levels {
	public static void Register() {
		Engine.AddLevel("menu", Menu);
		Engine.AddLevel("level", LevelSelect);
		Engine.AddLevel("loading", Loading);
		Engine.AddLevel("game", () => { });
		Engine.AddLevel("game2", () => { });
		Engine.AddLevel("game3", () => { });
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

	static Text Label(string name, string text, GameObject parent = null) {
		Text label = Add<Text>(name, parent);
		label.text = text;
		return label;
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

	static void LevelSelect() {
		gManager manager = Manager();
		manager.lockedText1 = Label("lockedText1", "LOCKED").gameObject;
		manager.lockedText2 = Label("lockedText2", "LOCKED").gameObject;
		manager.lvl1IMG = Add<Image>("lvl1IMG");
		manager.lvl2IMG = Add<Image>("lvl2IMG");
		manager.lvl1IMG.color = manager.lvl2IMG.color = new Color(0.3f, 0.3f, 0.3f);
		var slider = Add<Scrollbar>("Scrollbar").gameObject.AddComponent<SliderController>();
		slider.steps = 2;
		slider.manager = manager;
		Sound(Prefabs());
	}

	static void Loading() {
		Manager();
		var loader = Add<gLoader>("Loader");
		loader.text = Label("LoadingText", "");
		loader.slider = Add<Slider>("LoadingSlider");
	}
}
