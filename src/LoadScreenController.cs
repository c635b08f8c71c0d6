/*
 * Shows a story text for the level about to load and loads it after twenty seconds, or on a click
 * once two seconds have passed. Both paths load AppController.LevelToLoad, or move to build index
 * 1 when that index is this scene itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using SmartLocalization;
using lannebex.domain;
using UnityEngine.UI;

public class LoadScreenController : MonoBehaviour {

	public GameObject image;
	public GameObject storyText;
	private Text textScript;
	private bool press;
    private bool readyToSkip;

    void Awake () {
		StartCoroutine(OpenLevelCoroutine());
        StartCoroutine(ReadyToSkip());
        SetStoryText();
	}

    void Update()
    {
        if (Input.GetButtonDown("Fire1") && readyToSkip)
        {
            press=true;
            PlayClick();
            StopAllCoroutines();
            Handheld.StartActivityIndicator();

            // StopAllCoroutines above ends the twenty-second timer first, so the level cannot be
            // loaded a second time.
            if (AppController.Instance.LevelToLoad != SceneManager.GetActiveScene().buildIndex)
            {
                SceneManager.LoadScene(AppController.Instance.LevelToLoad);
            }
            else
            {
                AppController.Instance.MoveToLevel(1,false);
            }
        }
    }

    public void SetStoryText()
    {
        string textNow = string.Empty;

        textScript = storyText.GetComponent<Text>();
        // Keys are numbered from the target build index minus 2, e.g. LevelToLoad 5 reads
        // Level3text.
        string key = "Level"+(AppController.Instance.LevelToLoad - 2).ToString()+"text";


        // When the target is the last scene in build settings, the ending message is shown
        // instead.
        if (AppController.Instance.LevelToLoad + 1 < SceneManager.sceneCountInBuildSettings)
        {
            textNow = LanguageController.Instance.GetString(key);
        }
        else
        {
            textNow = LanguageController.Instance.GetString("common_message_end");
        }

        textScript.text = textNow;
    }


    IEnumerator OpenLevelCoroutine()
    {
		yield return new WaitForSeconds(20f);
        Handheld.StartActivityIndicator();

        if (AppController.Instance.LevelToLoad != SceneManager.GetActiveScene().buildIndex)
        {
            SceneManager.LoadScene(AppController.Instance.LevelToLoad);
        }
        else
        {
            AppController.Instance.MoveToLevel(1, false);
        }
	}

    IEnumerator ReadyToSkip()
    {
        yield return new WaitForSeconds(2f);
        readyToSkip=true;
    }

    public void PlayClick()
    {
        // The volume is set again from AppController's SoundVolume on each click.
        GetComponent<AudioSource>().volume = AppController.Instance.SoundVolume;
        GetComponent<AudioSource>().Play();
    }

}
