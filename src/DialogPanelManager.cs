/*
 * A dialog panel that shows a localized title and message and labels its button from the language
 * table. It fades in on wake. On OK it plays a button sound, starts a fade-out, and destroys
 * itself half a second later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;









public class DialogPanelManager : MonoBehaviour
{
	public GameObject titleText;
	public GameObject infoText;
	public GameObject okButton;
	
	private Text titleTextText;
	private Text infoTextText;
	private Text okButtonText;
	
	void Awake()
	{
		titleTextText = titleText.GetComponent<Text>();
		infoTextText = infoText.GetComponent<Text>();
		okButtonText = okButton.GetComponentInChildren<Text>();
		
		okButtonText.text = LanguageController.Instance.GetString("alert_ok");
		
		GetComponent<PanelFadeAnimationScript>().openPanel = true;
	}
	
	/// <summary>
	/// Both arguments are localization keys, not display text. Awake must have run first so the
	/// cached Text fields are set.
	/// </summary>
	public void SetDialog(string title, string info)
	{
		titleTextText.text = LanguageController.Instance.GetString(title);
		infoTextText.text = LanguageController.Instance.GetString(info);
	}
	
	public void OkButton()
	{

		lannebex.domain.AppController.Instance.AudioManager.PlayMenuButton();
		gameObject.GetComponent<PanelFadeAnimationScript>().hidePanel = true;
		StartCoroutine(CloseDialog());
	}
	
	IEnumerator CloseDialog()
	{
		yield return new WaitForSeconds(.5f);
		Destroy(gameObject);
		yield return null;
	}
}
