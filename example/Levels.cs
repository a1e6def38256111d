// The levels in build order, built in code as the game's scenes hold them.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Levels {
	/// <summary>
	/// Registration order is the build index: menu 0, level 1, loading 2, game 3, game2 4, game3 5,
	/// as Application.LoadLevel(int) and loadedLevel use it; the last three share one builder, so
	/// they are built alike.
	/// </summary>
	public static void Register() {
		Engine.AddLevel("menu", Menu);
		Engine.AddLevel("level", LevelSelect);
		Engine.AddLevel("loading", Loading);
		Engine.AddLevel("game", Game);
		Engine.AddLevel("game2", Game);
		Engine.AddLevel("game3", Game);
	}

	/// <summary>
	/// The transform.parent setter keeps the world position, and localPosition is set afterwards,
	/// so x, y and z are always relative to the parent when there is one.
	/// </summary>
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
		// Instantiate copies only the prefab, not this holder, along with the prefab's own active
		// flag, so a clone starts active and is woken at once.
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
		// The __DONOTDELE object lies under the inactive holder, so its scripts are neither woken
		// nor updated there; gSndAdder only holds a reference to it.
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
		// The Scrollbar and its SliderController share one object named Scrollbar, which Host's
		// set command moves.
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

	static void Game() {
		Manager();
		GameObject view = GameObject.Find("Main Camera");
		view.transform.position = new Vector3(0, 50, -5);
		// Pitching 90 degrees about x turns forward (0, 0, 1) into (0, -1, 0), so from 50 up the
		// camera looks straight down on the board.
		view.transform.rotation = Quaternion.Euler(90, 0, 0);
		var mover = view.AddComponent<gCamController>();
		mover.rectX = 20;
		mover.rectY = 50;
		mover.rectZdown = -10;
		mover.speed = 40;

		var game = Add<gGameManager>("GameManager");
		game.gui_Money = Label("Money", "");
		game.gui_Wave = Label("Wave", "");
		game.gui_Health = Label("Health", "");
		game.gui_TimeScale = Label("TimeScale", "x1");
		game.gui_btn_TimeLogo = Add<Image>("TimeLogo");
		game.gui_btn_PauseLogo = Add<Image>("PauseLogo");
		game.gui_btn_PauseLogo.color = new Color(1, 1, 1, 0);
		game.gui_pause_text = Label("PauseText", "PAUSE").gameObject;
		game.gui_panel_Lose = Label("LosePanel", "YOU LOSE").gameObject;
		game.gui_panel_Win = Label("WinPanel", "YOU WIN").gameObject;
		game.selectMenu = Make("SelectMenu");
		game.btnSell = Label("SellText", "", game.selectMenu);
		game.btnUpd = Label("UpgradeText", "", game.selectMenu);
		// These start inactive, and the fields keep them because GameObject.Find cannot reach
		// inactive objects; the sell and upgrade labels are hidden along with their parent.
		foreach (GameObject hidden in new[] { game.gui_pause_text, game.gui_panel_Lose, game.gui_panel_Win, game.selectMenu }) hidden.SetActive(false);
		game.light = Add<Light>("Light");
		Add<GFADS>("myADS");
		Add<AudioSource>("sndLOSE").enabled = false;
		Add<AudioSource>("sndWON").enabled = false;
		game.startMoney = 300;
		game.playerHealth = 10;
		game.count = 3;
		game.delay = 15;
		// Costs by turret type 0 to 3; the loop below shows each one as an icon and a label such
		// as "50$", and Turrel derives each type's cost array from them.
		game.turrelCost = new[] { 50, 80, 60, 120 };
		game.turSprite = new Image[4];
		game.turText = new Text[4];
		for (int i = 0; i < 4; i++) {
			game.turSprite[i] = Add<Image>("turrelIcon" + i);
			game.turText[i] = Label("turrelCost" + i, game.turrelCost[i] + "$");
		}

		// The box is 1 high and centred at -0.5, so its top lies at y 0, where the waypoints
		// stand.
		GameObject ground = Make("Ground", null, 0, -0.5f, 0);
		ground.tag = "Ground";
		ground.layer = 8;
		ground.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);
		// The path: waypoints more than 15 apart, the last one the base.
		float[] path = { -50, 15, -30, 15, -10, -10, 10, -10, 30, 15, 50, 15 };
		gWayPoint previous = null;
		// Pairs are x then z, which gives six points: wayPoint0 to wayPoint4, then Base at (50,
		// 15).
		for (int i = 0; i < path.Length; i += 2) {
			var point = Make(i == path.Length - 2 ? "Base" : "wayPoint" + i / 2, null, path[i], 0, path[i + 1]).AddComponent<gWayPoint>();
			point.gameObject.AddComponent<MeshRenderer>();
			// Each later point becomes nextPoint of the one before, chaining wayPoint0 through to
			// Base; Base's nextPoint stays unset.
			if (previous == null) game.firstPoint = point.transform;
			else previous.nextPoint = point.transform;
			previous = point;
		}
		// x and z pairs for six cells, cell1 to cell6; each 4 by 4 box is 1 high at y 0.5, so it
		// spans y 0 to 1, on layer 8 like the ground.
		float[] cells = { -40, 5, -25, 0, -5, 0, 5, -20, 25, 0, 40, 5 };
		for (int i = 0; i < cells.Length; i += 2) {
			GameObject cell = Make("cell" + (i / 2 + 1), null, cells[i], 0.5f, cells[i + 1]);
			cell.tag = "Respawn";
			cell.layer = 8;
			cell.AddComponent<BoxCollider>().size = new Vector3(4, 1, 4);
			var spot = cell.AddComponent<gCell>();
			// Both lights are inactive children 0.6 above the cell, woken only once something
			// activates them.
			spot.l_y = Lighter("l_y", cell);
			spot.l_r = Lighter("l_r", cell);
		}

		GameObject prefabs = Prefabs();
		GameObject explosion = Make("explosion", prefabs);
		var boom = explosion.AddComponent<gExplosionSnd>();
		boom.snd = new[] { new AudioClip { name = "explosion1" }, new AudioClip { name = "explosion2" } };
		boom.audio = explosion.AddComponent<AudioSource>();
		explosion.AddComponent<MeshRenderer>();
		explosion.AddComponent<FadeDestroy>().time = 1.5f;
		game.bot = new GameObject[7];
		// Types cycle by index mod 3: bots 0, 3 and 6 are Unit, 1 and 4 are Air, and 2 and 5 are
		// Tex.
		for (int i = 0; i < 7; i++) game.bot[i] = Bot(prefabs, i, new[] { "Unit", "Air", "Tex" }[i % 3], explosion);
		GameObject rocket = Make("rocket", prefabs);
		// The explosion lies outside the rocket's hierarchy, so Instantiate leaves a clone's field
		// pointing at the same explosion prefab.
		rocket.AddComponent<gBullet>().explosion = explosion;
		rocket.AddComponent<SphereCollider>().isTrigger = true;
		game.turrel = new GameObject[4];
		for (int i = 0; i < 4; i++) game.turrel[i] = Turrel(prefabs, i, game.turrelCost[i], rocket);
		// One row per wave, each with seven counts, as many as there are bot prefabs; wave i gets
		// timeDelay 3 + 8i, that is 3, 11, 19, 27 and 35.
		int[][] waves = { new[] { 2, 0, 0, 0, 0, 0, 0 }, new[] { 1, 2, 0, 0, 0, 0, 0 }, new[] { 0, 0, 2, 1, 1, 0, 0 },
			new[] { 0, 0, 0, 2, 0, 2, 0 }, new[] { 0, 0, 1, 0, 2, 0, 2 } };
		game.waves = new gGameManager.Wave[waves.Length];
		for (int i = 0; i < waves.Length; i++) game.waves[i] = new gGameManager.Wave { timeDelay = 3 + 8 * i, bots = waves[i] };
	}

	static GameObject Lighter(string name, GameObject cell) {
		GameObject light = Make(name, cell, 0, 0.6f, 0);
		light.AddComponent<SpriteRenderer>();
		light.AddComponent<gLighter>();
		light.SetActive(false);
		return light;
	}

	static GameObject Bot(GameObject prefabs, int index, string type, GameObject explosion) {
		// Stats grow with the index: bot 5 gets health 70, speed 5.5, damage 2 + 5/3 = 3 by
		// integer division, and money 35.
		GameObject go = Make("bot" + index, prefabs);
		go.tag = "Enemy";
		go.layer = 9;
		var bot = go.AddComponent<gBot>();
		bot.botType = type;
		bot.health = 20 + 10 * index;
		bot.speed = 8 - index / 2f;
		bot.damage = 2 + index / 3;
		bot.money = 10 + 5 * index;
		bot.isPlay = true;
		bot.death_EXPLOSION = explosion;
		go.AddComponent<NavMeshAgent>().baseOffset = 1;
		go.AddComponent<CapsuleCollider>().radius = 1;
		GameObject bar = Make("healthBar", go, 0, 3, 0);
		bot.canvaHealth = bar.AddComponent<gCanva>();
		bot.canvaHealth.img = bar.AddComponent<Image>();
		bot.canvaHealth.imgB = bar.AddComponent<Image>();
		// Only Unit bots get anim and snd; the others leave them null and instead get an inactive
		// corpse prefab with a FadeDestroy time of 3.
		if (type == "Unit") {
			bot.anim = go.AddComponent<Animation>();
			bot.snd = go.AddComponent<AudioSource>();
		} else {
			bot.death_MODEL = Make("corpse" + index, prefabs);
			bot.death_MODEL.AddComponent<MeshRenderer>();
			bot.death_MODEL.AddComponent<FadeDestroy>().time = 3;
		}
		return go;
	}

	// Types 0 and 1 shoot, 2 freezes for force seconds, 3 fires rockets; forces by Unit, Air and Tex.
	static GameObject Turrel(GameObject prefabs, int type, int price, GameObject rocket) {
		int[][] forces = { new[] { 8, 4, 4 }, new[] { 4, 10, 6 }, new[] { 10, 10, 10 }, new[] { 25, 20, 40 } };
		GameObject root = Make("turrel" + type, prefabs);
		var turrel = root.AddComponent<gTurrel>();
		turrel.turrelType = type;
		// Four costs rising by 20: type 1 at price 80 gets 80, 100, 120 and 140.
		turrel.cost = new[] { price, price + 20, price + 40, price + 60 };
		turrel.forceUnit = forces[type][0];
		turrel.forceAir = forces[type][1];
		turrel.forceTex = forces[type][2];
		turrel.shootDelay = new[] { 0.25f, 0.4f, 1, 1.5f }[type];
		turrel.speed = 1;
		var range = root.AddComponent<SphereCollider>();
		range.radius = 12;
		range.isTrigger = true;
		// center and head are one transform; bulletFrom is its child, so it turns with center,
		// half a unit up and one unit forward.
		turrel.center = turrel.head = Make("center", root, 0, 1, 0).transform;
		turrel.pointC = Make("pointC", root, 0, 1, 0).transform;
		turrel.bulletFrom = Make("bulletFrom", turrel.center.gameObject, 0, 0.5f, 1).transform;
		GameObject body = Make("body", root, 0, 1.5f, 0);
		body.tag = "Player";
		body.layer = 8;
		body.AddComponent<SphereCollider>().radius = 1.5f;
		turrel.anim = root.AddComponent<Animator>();
		turrel.particle1 = root.AddComponent<ParticleSystem>();
		turrel.particle2 = root.AddComponent<ParticleSystem>();
		turrel.audio = root.AddComponent<AudioSource>();
		turrel.bulletRocket = rocket;
		return root;
	}
}
