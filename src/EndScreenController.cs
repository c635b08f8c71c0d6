/*
 * Turns a level result into 1 to 3 stars using the active scene's LevelParameters. A scored level
 * (maxTime -1) compares the score upward against maxScore, and a timed level compares seconds
 * downward against maxTime. It shows the value as points or mm:ss, lights that many stars in list
 * order, and saves them under the build index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using lannebex.domain;

/// <summary>
/// The score screen: turns the level's score (or its seconds on a timed level) into 1 to 3 stars,
/// shows both and saves the stars.
/// </summary>
public class EndScreenController : MonoBehaviour {
	public static EndScreenController Instance;

	public GameObject scoreText;
	public List<GameObject> stars;

	void Awake(){
		Instance = this;
	}

	public void ScoreAndStarsCalculation(float value){
		LevelParameters levelParams = AppController.getLevelParameters(SceneManager.GetActiveScene().name);

		int starsCount = 1;
		if(levelParams.maxTime == -1){
			if(value >= levelParams.maxScore){
				starsCount = 3;
			}
			else if(value >= levelParams.maxScore - levelParams.scoreStep){
				starsCount = 2;
			}
			scoreText.GetComponent<Text>().text = ((int)value).ToString();
		}
		else{
			if(value <= levelParams.maxTime){
				starsCount = 3;
			}
			else if(value <= levelParams.maxTime + levelParams.timeStep){
				starsCount = 2;
			}
			// The fraction is truncated, so 125.7 seconds shows as "02:05".
			int seconds = (int)value;
			scoreText.GetComponent<Text>().text = (seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
		}

		for(int i = 0; i < stars.Count; i++){
			// Stars from index starsCount on are hidden.
			stars[i].SetActive(i < starsCount);
		}

		AppController.SetStarsForLevel(SceneManager.GetActiveScene().buildIndex, starsCount);
	}
}
