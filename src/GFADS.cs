/*
 * Shows Unity Ads from two zones, each only when that zone reports ready, calling SetPause on the
 * game manager before showing. The rewarded path registers AdCallbackHandler, which adds 30 to
 * playerMoney and calls SetPause again on a finished view, and only logs on a skip or a failure.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class GFADS : MonoBehaviour {

	public void ShowAd(){
		if (Advertisement.IsReady ("defaultZone")) {
			if(gGameManager.Instance!=null)
				gGameManager.Instance.SetPause ();
			Advertisement.Show("defaultZone");
		}
	}
	public void ShowRewAd(){
		Debug.Log("sssssss");
		ShowOptions options = new ShowOptions();
		options.resultCallback = AdCallbackHandler;
		if (Advertisement.IsReady ("rewardedVideoZone")) {
			gGameManager.Instance.SetPause ();
			Advertisement.Show ("rewardedVideoZone", options);
			}
		}

	void AdCallbackHandler (ShowResult result){
		switch (result){
		case ShowResult.Finished:
			Debug.Log("Ad Finished. Rewarding player...");
			gGameManager.Instance.playerMoney+=30;
			gGameManager.Instance.SetPause();
			break;
		case ShowResult.Skipped:
			Debug.Log("Ad Skipped");
			
			break;
		case ShowResult.Failed:
			Debug.Log("Ad failed");
			break;
			}
		}

}
