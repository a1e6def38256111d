/*
 * Asynchronously loads the scene selected by the saved currentLevel pref, which defaults to 1, and
 * shows the progress on a slider and a text label. Values 1 to 3 map to game, game2 and game3, and
 * any other value loads nothing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class gLoader : MonoBehaviour {
	public Slider slider;
	public Text text;
	private float currentProgress;
	// Use this for initialization
	void Start () {
		int LevelNum = PlayerPrefs.GetInt ("currentLevel", 1);
		if(LevelNum==1)    
			StartCoroutine("LoadLevelWithProgress", "game");
		else if(LevelNum==2)    
			StartCoroutine("LoadLevelWithProgress", "game2");
		else if(LevelNum==3)    
			StartCoroutine("LoadLevelWithProgress", "game3");
	}

	IEnumerator LoadLevelWithProgress(string levelToLoad){
		AsyncOperation async = Application.LoadLevelAsync (levelToLoad);
		async.allowSceneActivation = false;
		while (!async.isDone)
		{
			currentProgress = async.progress;
			yield return null;       
			// Unity holds progress at 0.9 while activation is blocked, so passing 0.85 means
			// loading is complete and activation can be released.
			if (async.progress > 0.85f)
			{
				async.allowSceneActivation = true;
				yield return new WaitForSeconds(0.25f);
			}
		}
	}
	
	/// <summary>
	/// Example: a progress of 0.427 shows as 42%.
	/// </summary>
	void FixedUpdate () {
		slider.value = currentProgress;
		text.text ="Loading, please wait..."+((int)(currentProgress*100)).ToString()+"%";
	}
}
