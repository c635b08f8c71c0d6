using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A panel with a Text on the same object.
/// </summary>
public class TextPanelWorker : MonoBehaviour {
	public void DisplayText(bool show, string text){
		GetComponent<Text>().text = text;
		gameObject.SetActive(show);
	}
}
