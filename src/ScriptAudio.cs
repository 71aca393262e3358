/*
 * A static audio service. Its static constructor loads the music and sound flags from PlayerPrefs,
 * both on by default, and builds a persistent object that carries the listener, the music source
 * and a coroutine host. A music change fades the current track out and the new one in through
 * ChangeMusic, and sound effects play as one-shots.
 */
using UnityEngine;
using System.Collections;

public static class ScriptAudio
{
	private static bool _isMusic = false;
	public static bool isMusic {
		set {
			_isMusic = value;
			PlayerPrefs.SetInt("isMusic", _isMusic?1:0);
			
			if(value) {
				// Turning music back on resumes the clip last requested, even if it was requested
				// while music was off.
				PlayMusic(lastPlayedMusic);
			} else {
				StopMusic();
			}
		}
		get {
			return _isMusic;
		}
	}
	
	private static bool _isSounds = false;
	public static bool isSounds {
		set {
			_isSounds = value;
			PlayerPrefs.SetInt("isSounds", _isSounds?1:0);
		}
		get {
			return _isSounds;
		}
	}
	
	static ScriptAudio()
	{
		_isSounds = PlayerPrefs.GetInt("isSounds", 1) != 0;
		_isMusic = PlayerPrefs.GetInt("isMusic", 1) != 0;
		
		GameObject audioObject = new GameObject("AudioObject");
		audioObject.AddComponent<AudioListener>();
		audioSource = audioObject.AddComponent<AudioSource>();
		_coroutineObject = audioObject.AddComponent<CoroutineHost>();
		
		Object.DontDestroyOnLoad(audioObject);
	}
	
	// The engine adds no bare MonoBehaviour, so coroutines run on this empty script.
	private class CoroutineHost : MonoBehaviour
	{
	}
	
	private static AudioClip lastPlayedMusic;
	
	public static void PlayMusic(AudioClip music)
	{
		if(isMusic)
		{
			// Only a different clip, or an empty source after StopMusic, restarts playback;
			// stopping coroutines cancels any fade in progress.
			if(lastPlayedMusic != music || audioSource.clip == null)
			{
				_coroutineObject.StopAllCoroutines();
				_coroutineObject.StartCoroutine(ChangeMusic(music));
			}
		}
		lastPlayedMusic = music;
	}

	public static void StopMusic()
	{
		audioSource.Stop();
		audioSource.clip = null;
	}

	public static void PlaySound(AudioClip audioClip)
	{
		if(isSounds && audioClip!=null)
		{
			AudioSource.PlayClipAtPoint(audioClip, Vector3.zero);
		}
	}
	
	private static IEnumerator ChangeMusic(AudioClip music)
	{
		// Timing uses realtimeSinceStartup, so fades ignore Time.timeScale; t = 0.5 × elapsed
		// reaches 1 after two seconds, giving a two-second fade out and a two-second fade in.
		float startTime = Time.realtimeSinceStartup;
		if(audioSource.clip != null)
		{
			float t = 0f;
			while(t < 1f)
			{
				audioSource.volume = 1f - t;
				yield return null;
				t = 0.5f * (Time.realtimeSinceStartup - startTime);
			}
		}
		audioSource.volume = 0f;
		
		// Rechecked because music may have been switched off during the fade-out.
		if(isMusic)
		{
			audioSource.clip = music;
			audioSource.Play();
			audioSource.loop = true;
			yield return null;
			
			startTime = Time.realtimeSinceStartup;
			float t = 0f;
			while(t < 1f)
			{
				audioSource.volume = t;
				yield return null;
				t = 0.5f * (Time.realtimeSinceStartup - startTime);
			}
			audioSource.volume = 1f;
		}
		
		yield return null;
	}
	
	private static AudioSource audioSource;
	private static MonoBehaviour _coroutineObject;
}
