/*
 * Shows or hides an off marker on the music or sound button, chosen by the GameObject's name, from
 * the stored volume at wake or when called.
 */
using UnityEngine;
using lannebex.domain;
using lannebex;
using DG.Tweening;

public class VolumeSetter: MonoBehaviour
{
	public GameObject OffGO;
	void Awake()
	{
		SetOffGO();
	}
	
	public void SetOffGO()
	{
		if (transform.gameObject.name == "MusicButton")
		{
			// Volumes between 0.01 and 0.99 leave the marker as it was; only near-full or
			// near-zero values change it.
			if (AppController.Instance.MusicVolume >= 0.99f)
			{
				OffGO.SetActive(false);
			}
			else if (AppController.Instance.MusicVolume <= 0.01f)
			{
				OffGO.SetActive(true);
			}
		}
		if (transform.gameObject.name == "SoundButton")
		{
			if (AppController.Instance.SoundVolume >= 0.99f)
			{
				OffGO.SetActive(false);
			}
			else if (AppController.Instance.SoundVolume <= 0.01f)
			{
				OffGO.SetActive(true);
			}
		}
	}
}
