/*
 * Ends a level once the active find-mode logic reports no items left. After a 3-second delay it
 * blocks clicks and logs the level end with the score. It then updates the no-black-screen and
 * no-hint achievement counters and either shows a stand panel or opens the score screen. When the
 * stand is shown, a Fire1 press is accepted only after a further 2 seconds and leads to the same
 * score screen, which also counts the level toward the rate-dialog check.
 */
using System.Collections;
using lannebex.domain;
using UnityEngine;
using UnityEngine.SceneManagement;

using Fabric.Answers;
using System.Collections.Generic;


public class EndGame : MonoBehaviour {
    public GameObject dialog;
	public GameObject stand;

	/// <summary>
	/// Set once the end is detected, so that Update schedules DialogTrue only once per level.
	/// </summary>
	private bool stop = false;
	private bool atStand = false;

	void Update()
	{
		if (Input.GetButtonDown ("Fire1") && atStand) 
		{
			Debug.Log ("Start OpenScorescreen()");
			atStand = false;
			stand.SetActive (false);
			OpenScorescreen ();
		}

		// GameLogicFind wins when both exist; GameLogicFindPair is polled only when no
		// GameLogicFind instance is present.
		if (GameLogicFind.Instance != null) 
		{
			if (GameLogicFind.Instance.isNullItems && !stop) {
				stop = true;
				Invoke ("DialogTrue", 3f);
			}
		}
        else 
		{
			if (GameLogicFindPair.Instance != null) {
				if (GameLogicFindPair.Instance.isNullItems && !stop) {
					stop = true;
					Invoke ("DialogTrue", 3f);
				}
			}
		}
    }


    void DialogTrue()
    {
        AppController.IgnoreClicking(true);

        NortevikUtils.NortevikDebugOut("TIMETRAP - EndGame - DialogTrue");

		Answers.LogLevelEnd(SceneManager.GetActiveScene().name,
			AppController.Instance.ScoreValue,
            true,
			new Dictionary<string, object>() { {"LocationIndex", SceneManager.GetActiveScene().buildIndex} });

		if (null != GameLogicFind.Instance) {
			if (GameLogicFind.Instance.countBlackScreen == 0) {
				++AppController.Instance.AchivLevelsWithoutBlackScreen;
			}
		} else if (null != GameLogicFindPair.Instance) {
			if (GameLogicFindPair.Instance.countBlackScreen == 0) {
				++AppController.Instance.AchivLevelsWithoutBlackScreen;
			}
		}

		if (null != GameButtonsPanel.Instance) {
			if (GameButtonsPanel.Instance.countHint == 0) {
				++AppController.Instance.AchivLevelsWithoutHint;
			}
		}

		// A positive FoundStandItem count routes through the stand panel first; zero goes straight
		// to the score screen.
		if (AppController.Instance.FoundStandItem > 0) {
			StartCoroutine (EnableSkipStand ());
			stand.SetActive (true);
			stand.GetComponent<PanelFadeAnimationScript> ().openPanel = true;
		} else {
			OpenScorescreen ();
		}
    }

	IEnumerator EnableSkipStand()
	{
		Debug.Log ("Start EnableSkipStand()");
		yield return new WaitForSeconds (2f);
		atStand = true;
		Debug.Log ("End EnableSkipStand()");
	}

	void OpenScorescreen()
	{
		dialog.SetActive(true);

        if (null != EndScreenController.Instance) {
            EndScreenController.Instance.ScoreAndStarsCalculation(AppController.Instance.ScoreValue);
        }

        AppController.Instance.PlayedLevelsRateCount += 1;
        AppController.Instance.CheckRateDialog();
	}
}
