using UnityEngine;

/// <summary>
/// Plays sounds and music while the saved sound state is on. Kept across scenes.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundManager : MonoBehaviour
{
	[Header("SOUNDS")]
	public AudioClip buttonClickSound;
	public AudioClip explosionSound;

	[Space(20)]
	[Header("MUSIC")]
	public AudioClip menuBackgroundMusic;

	AudioSource audioSource;

	public static SoundManager singleton { get; private set; }

	private void Awake()
	{
		if (singleton == null)
		{
			singleton = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			DestroyImmediate(gameObject);
		}

		audioSource = GetComponent<AudioSource>();
	}

	public void PlaySoundFX(AudioClip clip)
	{
		if (IsSoundOn())
		{
			audioSource.PlayOneShot(clip);
		}
	}

	public void PlayBackgroundMusic(AudioClip clip)
	{
		if (IsSoundOn())
		{
			audioSource.clip = clip;
			audioSource.loop = true;
			audioSource.Play();
		}
	}

	bool IsSoundOn()
	{
		return PlayerPrefs.GetInt(GameSettings.SOUND_STATE_PP) == 1;
	}
}
