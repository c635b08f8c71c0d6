using UnityEngine;

/// <summary>
/// State of a find level that other scripts read and write.
/// </summary>
public class GameLogicFindPair : MonoBehaviour {
	public static GameLogicFindPair Instance;

	public bool isNullItems = false;			//all items found
	public int countBlackScreen = 0;
	public bool ignoreClickCounting = false;

	void Awake(){
		Instance = this;
	}
}
