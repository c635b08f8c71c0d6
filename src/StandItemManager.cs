/*
 * Activates unlockItem when PlayerPrefs holds any value under key plus "_item".
 */
using UnityEngine;

public class StandItemManager : MonoBehaviour {

	public GameObject unlockItem;
	public string key;

	void Start () {
		if (PlayerPrefs.HasKey (key + "_item")) {
			unlockItem.SetActive (true);
		}
	}
}
