using UnityEngine;

/// <summary>
/// Set openPanel or hidePanel to fade the panel's CanvasGroup in or out within 0.5 seconds; the
/// flag clears when the fade ends. hidePanel wins over openPanel.
/// </summary>
public class PanelFadeAnimationScript : MonoBehaviour {
	public bool openPanel = false;
	public bool hidePanel = false;

	const float fadeTime = 0.5f;
	private CanvasGroup canvasGroup;
	private bool fading = false;

	void Awake(){
		canvasGroup = GetComponent<CanvasGroup>();
	}

	void Update(){
		if(!openPanel && !hidePanel){
			return;
		}
		if(hidePanel){
			openPanel = false;
		}
		else if(!fading){
			canvasGroup.alpha = 0f;
		}
		fading = true;

		float target = hidePanel ? 0f : 1f;
		canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, target, Time.deltaTime / fadeTime);
		if(canvasGroup.alpha == target){
			openPanel = false;
			hidePanel = false;
			fading = false;
		}
	}
}
