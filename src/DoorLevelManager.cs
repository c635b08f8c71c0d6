/*
 * Runs a memory puzzle over three rounds. Each round a random three-step pattern over four quarter
 * buttons is played as fades, and the player presses the quarters in the same order. A wrong press
 * flashes a red overlay and replays the same pattern. A match flashes the pattern, then starts the
 * next round or ends the level. A frame-driven clock runs until then, and its seconds feed the
 * score.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lannebex.domain;
using UnityEngine.UI;
using lannebex;
using DG.Tweening;

public class DoorLevelManager : MonoBehaviour
{
	public List<GameObject> quartItems;
	public List<GameObject> quartSelectedItems;
	public List<GameObject> lightItems;
	/// <summary>
	/// Holds the current pattern as indexes into quartItems, quartSelectedItems and lightItems, so
	/// each list needs at least four entries.
	/// </summary>
	public int[] indexArray;
	public GameObject redFon;
	public GameObject textPanel;
	public Text time;

	public GameObject endScreen;
	/// <summary>
	/// Step of the pattern the player has reached; reset to 0 on a wrong press or a completed
	/// pattern.
	/// </summary>
	public int currentQuartIndex = 0;
	/// <summary>
	/// Counts completed patterns; the level ends when CorrectAnswer raises it to 3.
	/// </summary>
	int currentSequenceIndex = 0;
	bool endGame = false;

	float sec = 0;
	int min = 0;
    
	void Awake() 
	{
		indexArray = new int[3];		
		GenerateIndexArray();

		textPanel.GetComponent<TextPanelWorker>().DisplayText(true, LanguageController.Instance.GetString("door_hint"));
	}

	void Start() 
	{
    }
    
    void Update () 
    {
		if (!endGame)
		{
			sec += Time.deltaTime;
			
			// On reaching 60 the seconds restart at 0 and drop any fraction past 60, so a frame
			// landing at 60.02 carries nothing into the next minute.
			if (sec >= 60)
			{
				sec = 0;
				min ++;
			}
			
			time.text = min.ToString("00") + ":" + ((int)sec).ToString("00");	
		}
	}

	void GenerateIndexArray()
	{
		for (int i = 0; i < indexArray.Length; i++)
		{
			// Range with int bounds excludes 4, giving 0 to 3, and repeats are possible, e.g. {2,
			// 2, 0}.
			indexArray[i] = Random.Range(0, 4);
		}

		StartCoroutine(ShowSequence());
	}

	public void PressQuart(GameObject pressedQuart)
	{
		if(AppController.Instance.AudioManager.ClickSource != null)
		{
			AppController.Instance.AudioManager.PlayClick();
		}
		for (int i = 0; i < quartItems.Count; i++)
		{
			if (pressedQuart == quartItems[i])
			{
				StartCoroutine(LightUpQuart(i));
			}
		}

		// Only the expected quarter at the current step counts, e.g. pattern {1, 3, 0} at step 1
		// accepts only quartItems[3].
		if (pressedQuart == quartItems[indexArray[currentQuartIndex]])
		{
			currentQuartIndex++;
		}
		else
		{
			// A wrong press keeps the pattern; WrongAnswer replays it from the start.
			StartCoroutine(WrongAnswer());
			currentQuartIndex = 0;
		}

		if (currentQuartIndex == indexArray.Length)
		{
			currentQuartIndex = 0;
			
			// Read before CorrectAnswer increments it, so round 0 shows the first message.
			if (currentSequenceIndex == 0)
			{
				textPanel.GetComponent<Text>().text = LanguageController.Instance.GetString("first_combo");
			}

			if (currentSequenceIndex == 1)
			{
				textPanel.GetComponent<Text>().text = LanguageController.Instance.GetString("second_combo");
			}

			if (currentSequenceIndex == 2)
			{
				textPanel.GetComponent<Text>().text = LanguageController.Instance.GetString("Well done!");
			}

			StartCoroutine(CorrectAnswer());
		}
	}

	public void HintLightItem(int itemIndex)
	{
		StartCoroutine(LightUpQuart(itemIndex));
	}

	void EndGame()
	{
		GameObject guiPanel = GameObject.Find("GuiPanel");

		if (null != guiPanel)
		{
			guiPanel.GetComponent<GUIPanelResizer>().HintButton.transform.Find("timer").gameObject.SetActive(false);
		}

		endGame = true;
		endScreen.SetActive(true);
		AppController.Instance.PlayedLevelsRateCount += 1;
		AppController.Instance.CheckRateDialog();

		// A level counts as hint-free only when the hint panel exists and reports zero hints used.
		if ((null != GameButtonsPanel.Instance) && (GameButtonsPanel.Instance.countHint == 0))
		{
			AppController.Instance.AchivLevelsWithoutHint += 1;
		}
		
		if (null != EndScreenController.Instance)
		{
			// Passes elapsed time in seconds, e.g. 2 min and 5.4 s gives 125.4.
			EndScreenController.Instance.ScoreAndStarsCalculation(min * 60 + sec);
		}
	}

	IEnumerator ShowSequence()
	{
		foreach (GameObject i in quartItems)
		{
			i.GetComponent<Button>().interactable = false;
		}

		// Locks the quarter buttons and the hint button during playback so presses cannot
		// interleave with it; relies on GameButtonsPanel.Instance being set.
		GameButtonsPanel.Instance.gameObject.GetComponent<GUIPanelResizer>().HintButton.GetComponent<Button>().interactable = false;
		yield return new WaitForSeconds(1);

		for (int i = 0; i < indexArray.Length; i++)
		{
			float alpha = 0.0f;

			// Alpha moves by 0.05 per frame, so each fade lasts about 20 frames and takes longer
			// in time at lower frame rates.
			while (alpha < 1.0f)
			{
				quartSelectedItems[indexArray[i]].GetComponent<Image>().color = new Color(1, 1, 1, alpha);
				lightItems[indexArray[i]].GetComponent<Image>().color = new Color(1, 1, 1, alpha);
				alpha += 0.05f;
				yield return null;
			}

			while (alpha > 0.0f)
			{
				quartSelectedItems[indexArray[i]].GetComponent<Image>().color = new Color(1, 1, 1, alpha);
				lightItems[indexArray[i]].GetComponent<Image>().color = new Color(1, 1, 1, alpha);
				alpha -= 0.05f;
				yield return null;
			}

			yield return new WaitForSeconds(0.5f);
		}

		// This unlock also releases the locks set by WrongAnswer and CorrectAnswer, which lead
		// into this routine except after the last round.
		GameButtonsPanel.Instance.gameObject.GetComponent<GUIPanelResizer>().HintButton.GetComponent<Button>().interactable = true;
		
		foreach (GameObject i in quartItems)
		{
			i.GetComponent<Button>().interactable = true;
		}
	}

	IEnumerator LightUpQuart(int quartIndex)
	{
		float alpha = 0.0f;

		while (alpha < 1.0f)
		{
			quartSelectedItems[quartIndex].GetComponent<Image>().color = new Color(1, 1, 1, alpha);
			lightItems[quartIndex].GetComponent<Image>().color = new Color(1, 1, 1, alpha);
			alpha += 0.05f;
			yield return null;
		}

		while (alpha > 0.0f)
		{
			quartSelectedItems[quartIndex].GetComponent<Image>().color = new Color(1, 1, 1, alpha);
			lightItems[quartIndex].GetComponent<Image>().color = new Color(1, 1, 1, alpha);
			alpha -= 0.05f;
			yield return null;
		}
	}

	IEnumerator WrongAnswer()
	{
		foreach (GameObject i in quartItems)
		{
			i.GetComponent<Button>().interactable = false;
		}

		yield return new WaitForSeconds(0.5f);
		
		float alpha = 0.0f;
		
		while (alpha < 1.0f)
		{
			redFon.GetComponent<Image>().color = new Color(1, 1, 1, alpha);
			alpha += 0.05f;
			yield return null;
		}

		while (alpha > 0.0f)
		{
			redFon.GetComponent<Image>().color = new Color(1, 1, 1, alpha);
			alpha -= 0.05f;
			yield return null;
		}

		StartCoroutine(ShowSequence());
	}

	IEnumerator CorrectAnswer()
	{
		foreach (GameObject i in quartItems)
		{
			i.GetComponent<Button>().interactable = false;
		}

		yield return new WaitForSeconds(1);
		
		if(AppController.Instance.AudioManager.FoundSource != null)
				{
					AppController.Instance.AudioManager.PlayFound();
				}
		float alpha = 0.0f;

		while (alpha < 1.0f)
		{
			// All three pattern quarters fade together here, unlike the one-by-one playback.
			for (int i = 0; i < indexArray.Length; i++)
			{
				quartSelectedItems[indexArray[i]].GetComponent<Image>().color = new Color(1, 1, 1, alpha);
				lightItems[indexArray[i]].GetComponent<Image>().color = new Color(1, 1, 1, alpha);
			}
			
			alpha += 0.05f;
			yield return null;
		}

		while (alpha > 0.0f)
		{
			for (int i = 0; i < indexArray.Length; i++)
			{
				quartSelectedItems[indexArray[i]].GetComponent<Image>().color = new Color(1, 1, 1, alpha);
				lightItems[indexArray[i]].GetComponent<Image>().color = new Color(1, 1, 1, alpha);
			}

			alpha -= 0.05f;
			yield return null;
		}

		yield return new WaitForSeconds(0.5f);
		
		currentSequenceIndex++;
		
		if (currentSequenceIndex == 3)
		{
			EndGame();
		}
		else
		{
			// Clears the round message, then a new pattern is drawn and played.
			textPanel.GetComponent<Text>().text = string.Empty;
			GenerateIndexArray();
		}
	}
}
