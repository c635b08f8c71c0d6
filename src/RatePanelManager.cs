/*
 * Shows and hides the rate dialog by setting PanelFadeAnimationScript's openPanel and hidePanel
 * flags. Rating opens the URL held in the RateURL tag value, sets PlayerRatedGame to 1 and closes
 * the dialog.
 */
using UnityEngine;
using System.Collections;
using lannebex.domain;

public class RatePanelManager : MonoBehaviour {
	public void OpenRateDialog(){
		gameObject.SetActive(true);
		GetComponent<PanelFadeAnimationScript>().openPanel = true;
	}

	public void CloseDialog(){
		GetComponent<PanelFadeAnimationScript>().hidePanel = true;
		StartCoroutine(HideDialog());
	}

	IEnumerator HideDialog(){
		// Deactivated only once the fade-out has ended.
		while(GetComponent<PanelFadeAnimationScript>().hidePanel){
			yield return null;
		}
		gameObject.SetActive(false);
	}

	public void RateButton(){
		Application.OpenURL(AppController.Instance.TAGsManager.getTAGsValue(TAGsManager.feature_RateURL));
		AppController.Instance.PlayerRatedGame = 1;
		CloseDialog();
	}
}
