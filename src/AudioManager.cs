/*
 * Plays the click and found sounds at the app's SoundVolume and fades AudioSources in or out with
 * coroutines. It keeps one fade per source in a dictionary, so starting a new fade stops the
 * previous one on that source.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lannebex.domain;

/// <summary>
/// Music and sound sources on the AppController object. Sounds play at SoundVolume, music fades
/// to MusicVolume.
/// </summary>
public class AudioManager : MonoBehaviour {
	public AudioSource MenuSource;
	public AudioSource BackgroundSource;
	public AudioSource ClickSource;
	public AudioSource FoundSource;

	readonly Dictionary<AudioSource, Coroutine> fades = new Dictionary<AudioSource, Coroutine>();

	public void PlayClick(){
		PlaySound(ClickSource);
	}

	public void PlayFound(){
		PlaySound(FoundSource);
	}

	public void PlayMenuButton(){
		PlaySound(ClickSource);
	}

	void PlaySound(AudioSource source){
		source.volume = AppController.Instance.SoundVolume;
		source.Play();
	}

	public void fadeOut(AudioSource source, float seconds, float delay = 0f){
		Fade(source, FadeOutCoroutine(source, seconds, delay));
	}

	public void fadeIn(AudioSource source, float seconds, float delay = 0f){
		Fade(source, FadeInCoroutine(source, seconds, delay));
	}

	// A new fade on a source ends the one still running on it.
	void Fade(AudioSource source, IEnumerator routine){
		Coroutine running;
		if(fades.TryGetValue(source, out running)){
			StopCoroutine(running);
		}
		fades[source] = StartCoroutine(routine);
	}

	/// <summary>
	/// The fade is linear from the current volume: with seconds 2, at t = 1 the volume is half the
	/// start. When seconds is zero or less, the loop is skipped and the source is silenced and
	/// stopped at once.
	/// </summary>
	IEnumerator FadeOutCoroutine(AudioSource source, float seconds, float delay){
		if(delay > 0f){
			yield return new WaitForSeconds(delay);
		}
		float startVolume = source.volume;
		for(float t = 0f; t < seconds; t += Time.deltaTime){
			source.volume = startVolume * (1f - t / seconds);
			yield return null;
		}
		source.volume = 0f;
		source.Stop();
	}

	IEnumerator FadeInCoroutine(AudioSource source, float seconds, float delay){
		if(delay > 0f){
			yield return new WaitForSeconds(delay);
		}
		// This is read after the delay, so a MusicVolume change made during the wait is used, and
		// the fade ends exactly on it.
		float targetVolume = AppController.Instance.MusicVolume;
		source.volume = 0f;
		source.Play();
		for(float t = 0f; t < seconds; t += Time.deltaTime){
			source.volume = targetVolume * t / seconds;
			yield return null;
		}
		source.volume = targetVolume;
	}
}
