/*
 * Sets a level circle's image on Awake to selected, opened or closed by comparing its name-derived
 * index with saved level progress.
 */
using lannebex.domain;
using UnityEngine;
using UnityEngine.UI;

public class CircleScript : MonoBehaviour {

    public Sprite selectedLevel;
    public Sprite closedLevel;
    public Sprite openedLevel;
    private int levelIndex;

    // Use this for initialization
    void Awake () {
	    levelIndex = int.Parse(gameObject.name.Replace("CircleLevel", string.Empty));

        // The check subtracts one, so circle 3 is selected when LastPlayedGameLevel is 4;
        // selection wins over opened.
        if (levelIndex == AppController.Instance.LastPlayedGameLevel - 1)
        {
            gameObject.GetComponent<Image>().sprite = selectedLevel;
        } 
        else if (levelIndex < AppController.Instance.MaxPlayedLevel)
        {
            gameObject.GetComponent<Image>().sprite = openedLevel;
        } 
        else
        {
            gameObject.GetComponent<Image>().sprite = closedLevel;
        }
    }
}
