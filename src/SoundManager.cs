using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public static SoundManager Instance;

	public AudioClip buttonSound;
	public AudioSource audioSource;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// A one-shot plays over what is playing; otherwise the clip replaces the source's clip.
	/// </summary>
	public void PlaySound(AudioClip clip, bool isOneShot, float volume)
	{
		if (isOneShot)
		{
			audioSource.PlayOneShot(clip, volume);
		}
		else
		{
			audioSource.clip = clip;
			audioSource.volume = volume;
			audioSource.Play();
		}
	}
}
