/*
 * Runs a tower-defence level: it spawns timed waves of bots along a waypoint path and lets the
 * player place, select, upgrade and sell turrets on tagged cells by mouse click. It also keeps the
 * money, health, wave and speed labels current. While isFinished is false, Update calls Gameplay
 * (the loss check plus WaveController), SelectTurrel, TurrelMaker and BotTimeAdder in that order
 * each frame. Through the static Instance, gTurrel changes playerMoney, and the setter then
 * refreshes the upgrade button and the shop icons. A level ends with Time.timeScale set to 0 and
 * the lose or win panel shown; a win stores an unlock flag that gManager reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class gGameManager : MonoBehaviour {
	public Text gui_Money;
	public Text gui_Wave;
	public Text gui_Health;
	public Text gui_TimeScale;
	public Image gui_btn_TimeLogo;
	public Image gui_btn_PauseLogo;
	public GameObject gui_panel_Lose;
	public GameObject gui_panel_Win;
    public GameObject gui_pause_text;

    /// <summary>
    /// Set in Awake to the last instance woken; gTurrel reaches the money through it.
    /// </summary>
    public static gGameManager Instance;    
	public int startMoney = 0;
    public bool isFinished = false;
	/// <summary>
	/// Awake copies startMoney into this field directly, so the first value skips the setter's
	/// button and icon refresh.
	/// </summary>
	private int _playerMoney = 0;
	public int playerMoney {
		get {
			return _playerMoney;
		}
		set {
			_playerMoney = value;
            // Any later assignment through the property also overwrites startMoney, so startMoney
            // ends up tracking the current balance.
            startMoney = _playerMoney;
            
            // CheckUpgradeBtn accepts null, which is the case when no turret is selected, and then
            // just paints the button red.
            CheckUpgradeBtn(selectedTurrel);
            UpdateTurrelsIcons();
        }
	}

    public void LoadMenu()
    {
        Application.LoadLevel("menu");
    }

    public void LoadSelectMapMenu()
    {
        Application.LoadLevel("level");

    }

    /// <summary>
    /// Reloads the current scene by its build index, which resets every field to its scene value.
    /// </summary>
    public void RestartLevel()
    {
        Application.LoadLevel(Application.loadedLevel);
    }

    public int playerHealth;
	/// <summary>
	/// Index i of this array matches index i of each Wave.bots count array.
	/// </summary>
	public GameObject[] bot;
	public GameObject[] turrel;
	/// <summary>
	/// Parallel to turrel, turSprite and turText: the turrelCost entry at an index is the price of
	/// the turrel prefab at that index.
	/// </summary>
	public int[] turrelCost;
	private bool isAddTurrelMode = false;
	private int addTurrelId;
	/// <summary>
	/// delay and count drive BotTimeAdder, a spawner separate from the waves: count random bots,
	/// one every delay seconds.
	/// </summary>
	public float delay;
	public int count;
	private float _t = 0.0f;
	public Transform firstPoint;
	public gTurrel selectedTurrel;
    [System.Serializable]
    public class Wave
    {        
        public float timeDelay;
        public int[] bots;        
        public bool isActive;
        public bool isFinished;
    }

	public GameObject selectMenu;
	public Text btnSell;
	public Text btnUpd;
    public Light light;

    /// <summary>
    /// Holds only 0, 1 or 2; ChangeTime cycles through them.
    /// </summary>
    private int timeScale = 1;
    private int currentWave = 0;
    private float _wT = 0.0f;
	/// <summary>
	/// Accumulates scaled time for the whole level, so it stops while the game is paused.
	/// </summary>
	public float _wtime = 0.0f;
    public Wave[] waves;
    public Image[] turSprite;
    public Text[] turText;
    private int currentLevelID;

    public void ChangeTime()
    {        
        string t = string.Empty;
        
        // The cycle traced: 1 doubles to 2 and shows "x2"; 2 falls to the else branch and pauses
        // at 0; 0 doubles to 0, is reset to 1 and shows "x1".
        if(timeScale < 2)
        {
            timeScale *= 2;
            if (timeScale == 0)
                timeScale = 1;
            t = "x" + timeScale.ToString();
            gui_btn_TimeLogo.color = new Color(1, 1, 1, 1);
            gui_btn_PauseLogo.color = new Color(1, 1, 1, 0);
            gui_pause_text.SetActive(false);
        }
        else
        {
            timeScale = 0;
            gui_btn_TimeLogo.color = new Color(1, 1, 1, 0);
            gui_btn_PauseLogo.color = new Color(1, 1, 1, 1);
            gui_pause_text.SetActive(true);

            // Random.Range with ints excludes the upper bound, so this picks 1 from {0,1,2}, about
            // one pause in three.
            if(Random.Range(0,3) == 1)
                GameObject.Find("myADS").GetComponent<GFADS>().ShowAd();
        }


        Time.timeScale = timeScale;

        Debug.LogError("TIME SCALE = " + timeScale.ToString());
        gui_TimeScale.text = t;
    }

    /// <summary>
    /// Leaves timeScale at 0, so the next ChangeTime resumes at x1.
    /// </summary>
    public void SetPause()
    {
        timeScale = 0;

        gui_btn_TimeLogo.color = new Color(1, 1, 1, 0);
        gui_btn_PauseLogo.color = new Color(1, 1, 1, 1);
        Time.timeScale = timeScale;
        gui_TimeScale.text = string.Empty;
        gui_pause_text.SetActive(true);
    }

    void Awake () {
		Instance = this;
		_playerMoney = startMoney;
		GUI_UpdateMoney();
		// Keeps the device screen from dimming during play.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
        UpdateTurrelsIcons();

        // This key is written by gManager when a level is started from the menu; it defaults to 1.
        currentLevelID = PlayerPrefs.GetInt("currentLevel", 1);
        Debug.Log("Current level: " + currentLevelID.ToString());

        // Removes the object that gSndAdder creates under this clone name.
        GameObject go = GameObject.Find("__DONOTDELE(Clone)");
        if (go != null)
            Destroy(go);
    }

    public void ShadowOn()
    {
        // Any other shadow mode, such as soft shadows, also switches to None.
        if(light.shadows == LightShadows.None)
        {
            light.shadows = LightShadows.Hard;
        }
        else
        {
            light.shadows = LightShadows.None;
        }
    }

	// Update is called once per frame
	private void Update () {
		if(!isFinished) {
			Gameplay();
			SelectTurrel();
			TurrelMaker();
			BotTimeAdder();

			// Labels refresh every 30th frame only; money also refreshes right after purchases,
			// sales and upgrades.
			if(Time.frameCount % 30 == 0) {
				GUI_UpdateHealth();
				GUI_UpdateMoney();
			}

		}		
	}

    /// <summary>
    /// Turns a shop icon and its text red when its cost is above the balance, and turns them white
    /// and yellow otherwise. The green channel tells the two states apart, so a colour is assigned
    /// only when the state changes. turSprite and turText must be at least as long as turrelCost.
    /// </summary>
    private void UpdateTurrelsIcons()
    {
        for (int i = 0; i < turrelCost.Length; i++)
        {
            if(_playerMoney < turrelCost[i])
            {
                if(turSprite[i].color.g == 1)
                {
                    turSprite[i].color = new Color(1, 0, 0);
                    turText[i].color = new Color(1, 0, 0);
                }
            }
            else
            {
                if (turSprite[i].color.g != 1)
                {
                    turSprite[i].color = new Color(1, 1, 1);
                    turText[i].color = new Color(1, 1, 0);
                }
            }
        }
    }

    private void Gameplay () {
		// Health at or below zero ends the level once; isFinished then stops Update from calling
		// this again.
		if(playerHealth <= 0) {
			playerHealth = 0;
			GUI_UpdateHealth();
            isFinished = true;
			gui_panel_Lose.SetActive(true);
			Time.timeScale = 0.0f;

            GameObject.Find("myADS").GetComponent<GFADS>().ShowAd();

            GameObject.Find("sndLOSE").GetComponent<AudioSource>().enabled = true;

        }

        // Still runs in the frame the loss is detected.
        WaveController();		
	
	}

    private void Lose() {
        
    }

    private void Win() {
        
    }

    private void WaveController() {
		_wtime += Time.deltaTime;
        if (currentWave < waves.Length)
        {
            // Every 10th frame the label shows the zero-based wave index out of waves.Length-1,
            // plus the seconds left until this wave's timeDelay, truncated toward zero by the int
            // cast.
            if (Time.frameCount % 10 == 0)
            {
                float t = waves[currentWave].timeDelay - _wtime;
                GUI_UpdateWave(currentWave, waves.Length - 1, (int)t);
            }

            // Starts a wave only once: isActive and isFinished keep this from firing again.
            if (!waves[currentWave].isActive && !waves[currentWave].isFinished && _wtime > waves[currentWave].timeDelay)
            {
                waves[currentWave].isActive = true;

                Debug.LogError("wave " + (currentWave+1).ToString() + " is started!");

                // True for wave indices 4, 9, 14 and so on, that is every fifth wave; for index 0,
                // (0-4)%5 is -4, so it does not match.
                if ((currentWave-4) % 5 == 0)
                {
                    GameObject.Find("myADS").GetComponent<GFADS>().ShowAd();
                }
            }

            if (waves[currentWave].isActive && !waves[currentWave].isFinished)
            {
                // Each frame an active wave spawns one bot of every type that still has a count,
                // all at firstPoint. bots must have at least bot.Length entries.
                for (int i = 0; i < bot.Length; i++)
                {
                    if (waves[currentWave].bots[i] > 0)
                    {
                        waves[currentWave].bots[i]--;
                        GameObject go = (GameObject)Instantiate(bot[i], firstPoint.position, firstPoint.rotation);
                        int add = 0;
                        if (currentWave > 20)
                            add = 2;
                        else if (currentWave > 15)
                            add = 1;
                        // The extra health grows with wave index and level. For example, at wave
                        // index 16 on level 2 it is 16*7-2 + 1*2 + 1 = 113, and at wave index 0 on
                        // level 1 it is -2.
                        go.GetComponent<gBot>().health += (currentWave * 7 -2) + ((currentLevelID-1) * 2) + add;
                        // Bots start moving toward the waypoint after firstPoint;
                        // gWayPoint.nextPoint chains the path.
                        go.GetComponent<gBot>().target = firstPoint.GetComponent<gWayPoint>().nextPoint;
                    }
                }

                bool botsLeft = false;
                foreach (int botCount in waves[currentWave].bots)
                {
                    if (botCount > 0)
                        botsLeft = true;
                }

                // With every count at zero the wave closes and the next one becomes current; that
                // wave still waits for its own timeDelay against _wtime.
                if (!botsLeft)
                {
                    waves[currentWave].isActive = false;
                    waves[currentWave].isFinished = true;
                    currentWave++;
                }
            }
        }
        else
        {
            // Victory needs every wave finished and no object tagged Enemy left; the tag search
            // runs only every 60th frame.
            if (
                currentWave == waves.Length &&
                waves[currentWave - 1].isFinished &&
                !isFinished &&
                Time.frameCount % 60 == 0 &&
                GameObject.FindGameObjectsWithTag("Enemy").Length == 0
                )
            {
                Debug.LogError("WIN!!!");
                Time.timeScale = 0.0f;
                isFinished = true;
                gui_panel_Win.SetActive(true);

                // Unlocks the next level under the key "lvl"+(n+1), the key that
                // gManager.LoadPlayerInfo reads.
                PlayerPrefs.SetInt("lvl" + (currentLevelID+1).ToString(), 1);

                GameObject.Find("sndWON").GetComponent<AudioSource>().enabled = true;
            }            
        }
	}

	private void SelectTurrel() {
		if(Input.GetMouseButtonDown(0)) {
			
			Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
            // Layer mask 256 lets the ray hit layer 8 only, within 300 units.
            if (Physics.Raycast(r, out hit, 300.0f, 256))
            {
                if (hit.collider.tag == "Player")
                {		
					
					// A click on a turret cancels placement mode. Because SelectTurrel runs before
					// TurrelMaker in Update, the same click cannot also place a turret.
					isAddTurrelMode = false;
					DeactivateRespawnIcons();
					// The turret's collider sits on a child; gTurrel is found on the parent.
					selectedTurrel = hit.transform.parent.GetComponent<gTurrel>();
					OpenSelectMenu(selectedTurrel);

					var go = FindNearCell(hit.collider.transform.position,3f);
					if(go != null) {
						ActivateSelectedIcons(go);
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns the last tagged object within rad in FindGameObjectsWithTag order, not the nearest
	/// one; if none is within range it returns null.
	/// </summary>
	public GameObject FindNearCell(Vector3 pos,float rad) {
		GameObject near = null;
		GameObject[] cells = GameObject.FindGameObjectsWithTag("Respawn");
		foreach (var item in cells) {
			if(Vector3.Distance(pos,item.transform.position) < rad) {
				near = item;
			}
		}
		return near;
	}

  public GameObject FindNearTurrel(Vector3 pos,float rad) {
		GameObject near = null;
		GameObject[] turrels = GameObject.FindGameObjectsWithTag("Player");
		foreach (var item in turrels) {
			if(Vector3.Distance(pos,item.transform.position) < rad) {
				near = item;
			}
		}
		return near;
	}

	public void Unselect() {
		selectedTurrel = null;
		selectMenu.SetActive(false);
	}

	/// <summary>
	/// The upgrade label reads FULL UPGRADE once lvl reaches cost.Length-1, the same limit that
	/// gTurrel.Upgrade enforces.
	/// </summary>
	private void OpenSelectMenu(gTurrel tur) {		
		CheckUpgradeBtn(tur);
		selectMenu.SetActive(true);
		btnSell.text = "SELL " + tur.costSell.ToString() + "$";
		if(tur.lvl >= tur.cost.Length-1) {
			btnUpd.text = "FULL UPGRADE";
		}
		else {
			btnUpd.text = "UPGRADE " + tur.cost[tur.lvl].ToString() + "$";
		}
	}

	private void CheckUpgradeBtn(gTurrel tur) {
		btnUpd.color = new Color(1,0,0);
		// The button stays red unless a turret is given, it has a next cost, and the balance
		// covers cost[lvl].
		if(tur != null && tur.lvl < tur.cost.Length && Instance.playerMoney >= tur.cost[tur.lvl]) {
			btnUpd.color = new Color(1,1,1);
		}
	}

	public void Sell() {
		if(selectedTurrel != null) {
			// gTurrel.Sell credits costSell through the playerMoney setter and destroys the
			// turret, so the reference is cleared here.
			selectedTurrel.Sell();
			selectedTurrel = null;
			selectMenu.SetActive(false);
			GUI_UpdateMoney();
		}
	}
	
	public void Upgrade() {
		if(selectedTurrel != null) {
			// gTurrel.Upgrade deducts the cost only when affordable and below the last level; the
			// menu is rebuilt either way.
			selectedTurrel.Upgrade();
			OpenSelectMenu(selectedTurrel);
			CheckUpgradeBtn(selectedTurrel);
			GUI_UpdateMoney();
		}
	}

	private void GUI_UpdateMoney() {
		gui_Money.text = _playerMoney.ToString() + "$";
	}

	/// <summary>
	/// For example, "wave 2/9  next wave 14s".
	/// </summary>
	private void GUI_UpdateWave(int idWave,int maxWaves,int timeToNext) {
		gui_Wave.text = "wave " + idWave.ToString() + "/" + maxWaves.ToString() + "  next wave " + timeToNext.ToString() + "s";
	}

	private void GUI_UpdateHealth() {
		gui_Health.text = "health: " + playerHealth;
	}

	private void TurrelMaker() {
		if(isAddTurrelMode && Input.GetMouseButtonDown(0)) {
			Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;

            if (Physics.Raycast(r, out hit, 300.0f, 256))
            {
                if (hit.collider.tag == "Respawn")
                {
                    // Affordability was checked when AddTurrelMode entered this mode, so the cost
                    // is not checked again here.
                    isAddTurrelMode = false;
					DeactivateRespawnIcons();
                    // Goes through the setter, so the shop icons and upgrade button update at
                    // once.
                    playerMoney -= turrelCost[addTurrelId];
					GUI_UpdateMoney();
					// The turret is placed at the cell's position with no rotation.
					Instantiate(turrel[addTurrelId],hit.transform.position,Quaternion.Euler(0.0f,0.0f,0.0f));

				}
			}
			
		}
	}

	private void ActivateRespawnIcons() {
		var cells = GameObject.FindGameObjectsWithTag("Respawn");
		foreach (var item in cells) {
			// Cells with a turret within 5 units get no placement marker.
			if(FindNearTurrel(item.transform.position,5) != null) {continue;}
			var cell = item.GetComponent<gCell>();
			if (!cell.l_y.activeInHierarchy)
            {
                cell.SetActiveY(true);
                cell.SetY(true);

            }
		}
	}

    private void DeactivateRespawnIcons()
    {
        var cells = GameObject.FindGameObjectsWithTag("Respawn");
        foreach (var item in cells)
        {
            var cell = item.GetComponent<gCell>();
            cell.SetActiveY(false);
            cell.SetY(false);
        }
    }

    /// <summary>
    /// Clears every red and yellow marker first, so only the selected turret's cell stays
    /// highlighted.
    /// </summary>
    private void ActivateSelectedIcons(GameObject goCell) {
		DeactivateSelectedIcons();
		DeactivateRespawnIcons();
        gCell cell = goCell.GetComponent<gCell>();
        cell.SetActiveR(true);
        cell.SetR(true);
    }

	public void DeactivateSelectedIcons() {
		var cells = GameObject.FindGameObjectsWithTag("Respawn");
		foreach (var item in cells) {
            var cell = item.GetComponent<gCell>();
            cell.SetActiveR(false);
            cell.SetR(false);
        }
	}

	private void BotTimeAdder() {
		if(count > 0) {
			_t += Time.deltaTime;
			// Resetting _t to zero drops any time beyond delay, so spawns come slightly more than
			// delay apart.
			if(_t > delay) {
				_t = 0.0f;
				count--;
				AddBot();
			}
		}
	}

	private void AddBot() {
		// Picks any bot prefab at random; unlike wave bots, these get no health bonus.
		GameObject g = (GameObject)Instantiate(bot[Random.Range(0,bot.Length)],firstPoint.position,firstPoint.rotation);	
		g.GetComponent<gBot>().target = firstPoint.GetComponent<gWayPoint>().nextPoint;
	}

	public void AddTurrelMode(int id) {
		// On success placement mode starts and free cells are marked; the next click on a cell in
		// TurrelMaker places the turret.
		if(turrelCost[id] <= playerMoney) {
			isAddTurrelMode = true;
			addTurrelId = id;
			ActivateRespawnIcons();
		}
		else {
			Debug.LogError("Cannot buy this turrel");
		}
	}
}
