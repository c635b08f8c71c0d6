/*
 * On Awake, loads the localized "replay_prompt_msg" string into the ScoreMessage Text and then
 * deactivates that object, so it starts hidden with its text already set.
 */
using UnityEngine;
using lannebex.domain;
using UnityEngine.UI;

public class EndScreenResiser : MonoBehaviour
{
    public GameObject Panel;
    public GameObject InterfaceGO;
    public GameObject Stars;
    public GameObject Score;
    public GameObject ScoreMessage;
    public GameObject ButtonReplay;
    public GameObject ButtonNext;
    public GameObject ButtonMenu;

    // Use this for initialization
    void Awake()
    {
        ResizeDialog();
    }

    private void ResizeDialog()
    {
        Text ts = ScoreMessage.GetComponent<Text>();
        ts.text = LanguageController.Instance.GetString("replay_prompt_msg");

        ScoreMessage.SetActive(false);
    }
}
