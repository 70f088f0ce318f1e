/*
 * Keeps one music player alive across scene loads: the first instance persists, later copies
 * destroy themselves, and PlayMusic never restarts a track that is already playing.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
	private static MusicController instance;

	AudioSource audioSource;
	
	void Awake()
	{
		if(instance != null && instance != this)
		{
			Destroy(gameObject);
		}
		else
		{
			DontDestroyOnLoad(transform.gameObject);
			audioSource = GetComponent<AudioSource>();
			instance = this;
		}
	}
	
	public void PlayMusic()
	{
		if(audioSource.isPlaying)
		{
			return;
		}
		else
		{
			audioSource.Play();
		}
	}
	
	public void StopMusic()
	{
		audioSource.Stop();
	}
}
