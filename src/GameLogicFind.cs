using UnityEngine;

/// <summary>
/// State of a find level that other scripts read and write.
/// </summary>
public class GameLogicFind : MonoBehaviour {
	public static GameLogicFind Instance;

	public bool isNullItems = false;			//all items found
	public int countBlackScreen = 0;
	public bool ignoreClickCounting = false;
	public bool isEndGame = false;

	void Awake(){
		Instance = this;
	}
}
