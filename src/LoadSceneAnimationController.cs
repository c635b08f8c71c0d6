/*
 * Drives a set of load-screen animations and moves on once all of them finish. StartAllAnimations
 * starts each LoadscreenImageAndTextManager in activeElements. After a two-second delay, each
 * click or moveNext request advances every element by one keypoint. CheckForEndOfAllAnimations is
 * the completion check. When every element reports isEnded, the LoadScreen scene loads
 * AppController's LevelToLoad. Other scenes mark the animation ended and leave only from the first
 * and last build scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using lannebex.domain;
using SmartLocalization;

public class LoadSceneAnimationController : MonoBehaviour {

    public GameObject activityIndicator;
    public List<GameObject> activeElements;
    /// <summary>
    /// Set from outside to request one advance as if clicked. It is cleared only when the request
    /// is honoured, so a request made in the first two seconds waits until skipping is allowed.
    /// </summary>
    public bool moveNext;
    public bool isAnimationEnded;// флаг окончания ВСЕХ активных анимаций

    private bool isSkipable;


    // Use this for initialization
    void Awake () {
        // Replaces any inspector-assigned list with an empty one, so elements are added at
        // runtime.
        activeElements = new List<GameObject>();
        StartCoroutine(MakeSkipable());
    }
	
    public void StartAllAnimations()
    {
        foreach(GameObject elementNowAnimated in activeElements)
        {
            elementNowAnimated.GetComponent<LoadscreenImageAndTextManager>().StartAnimationCoroutine();
        }
    }

	// Update is called once per frame
	void Update () {
		if (Input.GetButtonDown("Fire1") || moveNext)
        {
            if (isSkipable)
            {
                Debug.Log("We move to next screen");
                moveNext = false;

                foreach (GameObject elementNowAnimated in activeElements)
                {
                    elementNowAnimated.GetComponent<LoadscreenImageAndTextManager>().NextKeypoint();
                }
            }

        }

	}

    public void CheckForEndOfAllAnimations()
    {
        int resultFlag = 1;
        foreach (GameObject elementNowAnimated in activeElements)
        {
            // Multiplying 1 or 0 per element acts as a logical AND: one unfinished element makes
            // the product 0. An empty list leaves it at 1 and counts as finished.
            resultFlag *= elementNowAnimated.GetComponent<LoadscreenImageAndTextManager>().isEnded?1:0;
        }

        if (resultFlag == 1)
        {
            StartCoroutine(SceneManager.GetActiveScene().name == "LoadScreen" ? OpenLevelCoroutine() : OpenLevelOrHidePrescriptCoroutine());
        }
    }

    IEnumerator MakeSkipable()
    {
        yield return new WaitForSeconds(2);
        isSkipable = true;
    }

    IEnumerator OpenLevelCoroutine()
    {

        activityIndicator.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        // When LevelToLoad equals this scene's own index, the music fades from the background
        // source to the menu source and MoveToLevel opens build index 1.
        if (AppController.Instance.LevelToLoad != SceneManager.GetActiveScene().buildIndex)
        {
            SceneManager.LoadScene(AppController.Instance.LevelToLoad);
        }
        else if (AppController.Instance.LevelToLoad == SceneManager.GetActiveScene().buildIndex)
        {
            
            // Fade music back to Menu source
            AppController.Instance.AudioManager.fadeOut(AppController.Instance.AudioManager.BackgroundSource, 1f);
            AppController.Instance.AudioManager.fadeIn(AppController.Instance.AudioManager.MenuSource, 2f);

            // Move to MainMenu
            AppController.Instance.MoveToLevel(1, false);
        }

    }

    IEnumerator OpenLevelOrHidePrescriptCoroutine()
    {
        isAnimationEnded = true;
        // Only the first scene (index 0) and the last scene in build settings move on. Any other
        // scene just sets the flag and ZoomInfoPanel's waitBeforeSetup.
        if (SceneManager.GetActiveScene().buildIndex == 0 || SceneManager.GetActiveScene().buildIndex + 1 == SceneManager.sceneCountInBuildSettings)
        {
            activityIndicator.SetActive(true);
        }
        yield return new WaitForFixedUpdate();
        if (GameObject.Find("ZoomInfoPanel") != null)
        {
            GameObject.Find("ZoomInfoPanel").GetComponent<ZoomInfoManager>().waitBeforeSetup = true;
        }
        yield return null;
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            // Values below 2 are raised to 2, so the first scene never sends the player to index 0
            // or 1.
            if (AppController.Instance.LastPlayedLevel < 2)
            {
                AppController.Instance.LastPlayedLevel = 2;
            }
            AppController.Instance.MoveToLevel(AppController.Instance.LastPlayedLevel, false);
        }
        else if (SceneManager.GetActiveScene().buildIndex + 1 == SceneManager.sceneCountInBuildSettings)
        {
            // Fade music back to Menu source
            AppController.Instance.AudioManager.fadeOut(AppController.Instance.AudioManager.BackgroundSource, 1f);
            AppController.Instance.AudioManager.fadeIn(AppController.Instance.AudioManager.MenuSource, 2f);

            // Move to MainMenu
            AppController.Instance.MoveToLevel(1, false);
        }
    }

}
