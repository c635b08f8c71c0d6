/*
 * Each instance's Awake stores it in Instance, so the last one awoken wins.
 */
using UnityEngine;

public class GameLogicDifference : MonoBehaviour {
	public static GameLogicDifference Instance;

	void Awake(){
		Instance = this;
	}
}
