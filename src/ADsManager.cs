using UnityEngine;
using lannebex.domain;

/// <summary>
/// Loads an interstitial in gameplay scenes and shows it between scenes. onCloseAction runs when
/// the ad closes (maybe on another thread) or at once when no ad is shown.
/// </summary>
public class ADsManager : MonoBehaviour {
	public System.Action onCloseAction;

	private Ads.Interstitial interstitial;

	public void RequestInterstitialHighAd(){
		string adUnitId = AppController.Instance.TAGsManager.getTAGsValue(TAGsManager.feature_AdmobAndroidHighID);
		interstitial = new Ads.Interstitial(adUnitId);
		interstitial.OnAdClosed += HandleAdClosed;
		interstitial.Load();
	}

	void HandleAdClosed(){
		onCloseAction();
	}

	public void NortevikShowInterstitial(){
		int scenesBetweenADs = 2;
		if(!int.TryParse(AppController.Instance.TAGsManager.getTAGsValue(TAGsManager.feature_ScenesBetweenADs), out scenesBetweenADs)){
			NortevikUtils.NortevikDebugWarning("NORTEVIK ADsManager : NortevikShowInterstitial | feature_ScenesBetweenADs is empty");
			scenesBetweenADs = 2;
		}
		if(!AppController.Instance.nortevikPlayer.FeatureUnlockNoAds
		   && AppController.Instance.ScenesPlayedFromLastAD >= scenesBetweenADs
		   && interstitial != null && interstitial.IsLoaded()){
			AppController.Instance.ScenesPlayedFromLastAD = 0;
			interstitial.Show();
		}
		else{
			onCloseAction();
		}
	}
}
