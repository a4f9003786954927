/*
 * Keeps one persistent audio manager across scenes. Its child objects hold the audio sources:
 * child 0 plays music, child 2 plays short effects and child 3 plays the level outcome sound. The
 * sliders write their values to PlayerPrefs under GameConstants keys.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager_Script : MonoBehaviour {

	public static SoundManager_Script _instance;

	public Slider volumeSilder;
	public Slider musicSilder;
	
	[Header("Music_Sound")]
	public AudioClip mmSound;
	public AudioClip gpSound;
	public AudioClip ssSound;

	[Header("FX_Sound")]
	public AudioClip buttonClick;
	public AudioClip CoinsAdded;
	public AudioClip levelFail;
	public AudioClip levelComplete;

	void Awake ()
	{
		// The first instance becomes the shared one, and any later copy destroys its own object.
		if (_instance == null)
		{
			_instance = this;
		}
		else if(_instance != this)
		{
			Destroy (gameObject);
		}

		// This keeps the manager alive when scenes load.
		DontDestroyOnLoad(gameObject);
	}

	public void changeVolume()
	{
		// The value is saved first, so the 0.4 default on the read below only applies if the write
		// is missing.
		PlayerPrefs.SetFloat(GameConstants.fxVolume, volumeSilder.value);
		// The effects volume drives both child 2 and child 3.
		transform.GetChild (2).GetComponent<AudioSource> ().volume = PlayerPrefs.GetFloat (GameConstants.fxVolume, 0.4f);
		transform.GetChild (3).GetComponent<AudioSource> ().volume = PlayerPrefs.GetFloat (GameConstants.fxVolume, 0.4f);
	}

	public void changeMusic_Vol()
	{
		transform.GetChild (0).GetComponent<AudioSource> ().volume = musicSilder.value;
		PlayerPrefs.SetFloat (GameConstants.musicVolume, musicSilder.value);
	}

	public void set_AudioListinerVolume(float volume)
	{
		// This only moves the slider; the volume itself changes only when changeVolume runs.
		volumeSilder.value = volume;
	}

	public void playMusic_Sound(AudioClip clip)
	{
		transform.GetChild (0).GetComponent<AudioSource> ().clip = clip;
		transform.GetChild (0).GetComponent<AudioSource> ().Play ();
	}

	public void gp_Sound_Stop()
	{
		transform.GetChild (0).GetComponent<AudioSource> ().Stop ();
	}

	public void gp_Sound_Resume()
	{
		transform.GetChild (0).GetComponent<AudioSource> ().Play ();
	}

	public void buttonClickSound()
	{
		// Button and coin sounds share child 2, so a new one cuts off whichever clip is playing
		// there.
		transform.GetChild (2).GetComponent<AudioSource> ().clip = buttonClick;
		transform.GetChild (2).GetComponent<AudioSource> ().Play ();
	}

	public void CoinsAddedSound()
	{
		transform.GetChild (2).GetComponent<AudioSource> ().clip = CoinsAdded;
		transform.GetChild (2).GetComponent<AudioSource> ().Play ();
	}

	public void levelFail_Or_CompleteSound(AudioClip clip)
	{
		// Child 3 is kept apart so outcome sounds don't stop the effect sounds.
		transform.GetChild (3).GetComponent<AudioSource> ().clip = clip;
		transform.GetChild (3).GetComponent<AudioSource> ().Play ();
	}

	public void levelFail_Or_CompleteSoundOff()
	{
		transform.GetChild (3).GetComponent<AudioSource> ().Stop ();
	}

}
