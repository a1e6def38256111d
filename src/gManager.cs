/*
 * Drives the menu scenes: it loads the saved coins, level, difficulty and per-level unlock flags
 * from PlayerPrefs, and it greys or unlocks the level buttons. Scene changes go through a black
 * fader, fading in on wake and out before loading.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class gManager : MonoBehaviour
{

    public GameObject lockedText1;
    public GameObject lockedText2;
    public Image lvl1IMG;
    public Image lvl2IMG;

    [System.Serializable]
    public class PlayerInfo
    {
        public int coins;
        public int currentLevel;
        public int difficult;
        public int[] levelOpened;
    }
    public int CURRENT_LEVEL;
    private static gManager _instance;    
    public PlayerInfo playerInfo;

    public Image imgFader;

    public static gManager Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
        StartCoroutine("LevelOpening");
    }

    void Start()
    {
        // Time.timeScale persists across scene loads, and the game scene sets it to 0 on a win, a
        // loss or a pause; without this reset the fade-in would never advance.
        Time.timeScale = 1;
        LoadPlayerInfo();

        if (lvl1IMG != null)
        {
            // Indices 1 and 2 are levels 2 and 3. levelOpened needs at least three entries when
            // the level images are set.
            if (playerInfo.levelOpened[1] > 0)
            {
                lockedText1.SetActive(false);
                lvl1IMG.color = new Color(1, 1, 1);
            }
            if (playerInfo.levelOpened[2] > 0)
            {
                lockedText2.SetActive(false);
                lvl2IMG.color = new Color(1, 1, 1);
            }
        }
    }

    public void LoadPlayerInfo()
    {
        playerInfo.coins = PlayerPrefs.GetInt("coins", 0);
        playerInfo.currentLevel = PlayerPrefs.GetInt("currentLevel", 1);
        playerInfo.difficult = PlayerPrefs.GetInt("difficult", 0);

        for (int i = 0; i < playerInfo.levelOpened.Length; i++)
        {
            // Reads the keys lvl1, lvl2 and so on; the game scene sets these to 1 on a win.
            playerInfo.levelOpened[i] = PlayerPrefs.GetInt("lvl" + (i+1).ToString(), 0);

            // Level 1 is always forced open and saved, so a fresh install can start playing.
            if (playerInfo.levelOpened[0] < 1)
            {
                playerInfo.levelOpened[0] = 1;
                PlayerPrefs.SetInt("lvl1", 1);
            }
        }
    }

    public void SavePlayerInfo()
    {
        PlayerPrefs.SetInt("coins", playerInfo.coins);
        PlayerPrefs.SetInt("currentLevel", playerInfo.currentLevel);
        PlayerPrefs.SetInt("difficult", playerInfo.difficult);
    }

    public void LoadLevelFromMenu()
    {        
        // CURRENT_LEVEL is zero-based. For example, 0 gives level 1, which is allowed only if
        // levelOpened[0] is set; locked levels do nothing.
        int lev = CURRENT_LEVEL+1;
        if (playerInfo.levelOpened[lev-1] > 0)
        {
            playerInfo.currentLevel = lev;
            SavePlayerInfo();
            StartCoroutine("LevelFadeLoader","loading");
        }

    }

    public void LoadMenu()
    {
        SavePlayerInfo();
        StartCoroutine("LevelFadeLoader", "level");        
    }


    IEnumerator LevelOpening()
    {
        imgFader.enabled = true;
        imgFader.color = new Color(0, 0, 0, 1);
        float i = 1;
        // The alpha falls by 2 per second, so the fade lasts about half a second.
        while (i >= 0.0f)
        {
            imgFader.color = new Color(0, 0, 0, i);
            yield return null;
            i -= Time.deltaTime * 2;
        }
        imgFader.enabled = false;
    }

    IEnumerator LevelFadeLoader(string level)
    {
        imgFader.enabled = true;
        imgFader.color = new Color(0, 0, 0, 0);
        float i = 0;
        while (i <= 1.0f)
        {
            imgFader.color = new Color(0, 0, 0, i);
            yield return null;
            i += Time.deltaTime * 2;
        }
        // Loads by scene name once the screen is fully black.
        Application.LoadLevel(level);
    }
}
