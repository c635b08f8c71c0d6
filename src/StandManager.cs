/*
 * Shows a shelf of collected items from PlayerPrefs when the scene starts. Each item name plus
 * "_item" maps to a fixed slot in standImages. SetupStand activates a slot whenever its key
 * exists. CheckForFirstTime then enables that slot's Animator if the stored value is 1, and writes
 * 2 so the animation does not repeat on later starts unless the value is set to 1 again. The order
 * matters because the stand objects are activated before their animators are turned on.
 */
using System.Collections.Generic;
using UnityEngine;

public class StandManager : MonoBehaviour {

	/// <summary>
	/// Must hold at least 16 objects, because slots 0 to 15 are indexed directly. The item each
	/// slot shows is fixed in the code below, so reordering the list in the inspector swaps items.
	/// Slots that animate need an Animator.
	/// </summary>
	public List <GameObject> standImages; 

	void Start () {
		SetupStand ();
		CheckForFirstTime ();
	}

	/// <summary>
	/// Value 1 marks a newly collected item and becomes 2 once its animation is enabled; a missing
	/// key reads as 0 and does nothing.
	/// </summary>
	void CheckForFirstTime(){
		if (PlayerPrefs.GetInt ("bell_item") == 1) {
			standImages [9].GetComponent<Animator> ().enabled=true;
			PlayerPrefs.SetInt ("bell_item", 2);
		}
		if (PlayerPrefs.GetInt ("book_item") == 1) {
			standImages [14].GetComponent<Animator> ().enabled=true;
			PlayerPrefs.SetInt ("book_item", 2);
		}
		if (PlayerPrefs.GetInt ("bow_item") == 1) {
			standImages [6].GetComponent<Animator> ().enabled=true;
			PlayerPrefs.SetInt ("bow_item", 2);
		}
		if (PlayerPrefs.GetInt ("box_item") == 1) {
			standImages [15].GetComponent<Animator> ().enabled=true;
			PlayerPrefs.SetInt ("box_item", 2);
		}
		if (PlayerPrefs.GetInt ("cage_item") == 1) {
			standImages [12].GetComponent<Animator> ().enabled=true;
			PlayerPrefs.SetInt ("cage_item", 2);
		}
		if (PlayerPrefs.GetInt ("clown_item") == 1) {
			standImages [5].GetComponent<Animator> ().enabled=true;
			PlayerPrefs.SetInt ("clown_item", 2);
		}
		if (PlayerPrefs.GetInt ("compass_item") == 1) {
			standImages [0].GetComponent<Animator> ().enabled=true;
			PlayerPrefs.SetInt ("compass_item", 2);
		}
		if (PlayerPrefs.GetInt ("fan_item") == 1) {
			standImages [3].GetComponent<Animator> ().enabled=true;
			PlayerPrefs.SetInt ("fan_item", 2);
		}
		if (PlayerPrefs.GetInt ("globe_item") == 1) {
			standImages [10].GetComponent<Animator> ().enabled=true;
			PlayerPrefs.SetInt ("globe_item", 2);
		}
		if (PlayerPrefs.GetInt ("hat_item") == 1) {
			standImages [4].GetComponent<Animator> ().enabled=true;
			PlayerPrefs.SetInt ("hat_item", 2);
		}
		if (PlayerPrefs.GetInt ("key_item") == 1) {
			standImages [2].GetComponent<Animator> ().enabled=true;
			PlayerPrefs.SetInt ("key_item", 2);
		}
		if (PlayerPrefs.GetInt ("padlock_item") == 1) {
			standImages [8].GetComponent<Animator> ().enabled=true;
			PlayerPrefs.SetInt ("padlock_item", 2);
		}
		if (PlayerPrefs.GetInt ("pencil_item") == 1) {
			standImages [7].GetComponent<Animator> ().enabled=true;
			PlayerPrefs.SetInt ("pencil_item", 2);
		}
		if (PlayerPrefs.GetInt ("scales_item") == 1) {
			standImages [1].GetComponent<Animator> ().enabled=true;
			PlayerPrefs.SetInt ("scales_item", 2);
		}
		if (PlayerPrefs.GetInt ("scroll_item") == 1) {
			standImages [11].GetComponent<Animator> ().enabled=true;
			PlayerPrefs.SetInt ("scroll_item", 2);
		}
		// For example, with shell_item saved as 1, SetupStand shows slot 13, then this enables its
		// Animator and stores 2.
		if (PlayerPrefs.GetInt ("shell_item") == 1) {
			standImages [13].GetComponent<Animator> ().enabled=true;
			PlayerPrefs.SetInt ("shell_item", 2);
		}
	}


	/// <summary>
	/// Tests only that each key exists, so a value of 1, 2 or anything else shows the item; nothing
	/// here hides a slot.
	/// </summary>
	public void SetupStand (){
		if (PlayerPrefs.HasKey ("bell_item")) {
			standImages [9].SetActive (true);
		}
		if (PlayerPrefs.HasKey ("book_item")) {
			standImages [14].SetActive (true);
		}
		if (PlayerPrefs.HasKey ("bow_item")) {
			standImages [6].SetActive (true);
		}
		if (PlayerPrefs.HasKey ("box_item")) {
			standImages [15].SetActive (true);
		}
		if (PlayerPrefs.HasKey ("cage_item")) {
			standImages [12].SetActive (true);
		}
		if (PlayerPrefs.HasKey ("clown_item")) {
			standImages [5].SetActive (true);
		}
		if (PlayerPrefs.HasKey ("compass_item")) {
			standImages [0].SetActive (true);
		}
		if (PlayerPrefs.HasKey ("fan_item")) {
			standImages [3].SetActive (true);
		}
		if (PlayerPrefs.HasKey ("globe_item")) {
			standImages [10].SetActive (true);
		}
		if (PlayerPrefs.HasKey ("hat_item")) {
			standImages [4].SetActive (true);
		}
		if (PlayerPrefs.HasKey ("key_item")) {
			standImages [2].SetActive (true);
		}
		if (PlayerPrefs.HasKey ("padlock_item")) {
			standImages [8].SetActive (true);
		}
		if (PlayerPrefs.HasKey ("pencil_item")) {
			standImages [7].SetActive (true);
		}
		if (PlayerPrefs.HasKey ("scales_item")) {
			standImages [1].SetActive (true);
		}
		if (PlayerPrefs.HasKey ("scroll_item")) {
			standImages [11].SetActive (true);
		}
		if (PlayerPrefs.HasKey ("shell_item")) {
			standImages [13].SetActive (true);
		}
	}
} 
