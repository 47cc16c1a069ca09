/*
 * Loads four on/off settings from PlayerPrefs when the object wakes and exposes them as read-only
 * properties. A missing key counts as on. Music and vibration change only through their toggles,
 * which flip the field, write it back and save. Music also pauses or resumes all audio through
 * AudioListener. While enabled, the object listens for GameController.OnLose, and the first loss
 * clears the first-game flag.
 */
using UnityEngine;

public class SettingsController : MonoSingleton<SettingsController> {

	[SerializeField]
	private bool _music;
	[SerializeField]
	private bool _ads;
	[SerializeField]
	private bool _firstGame;
	[SerializeField]
	private bool _vibration;

	public bool Music
	{
		get { return _music; }
	}
	public bool Ads
	{
		get { return _ads; }
	}
	public bool FirstGame
	{
		get { return _firstGame; }
	}
	public bool Vibration
	{
		get { return _vibration; }
	}

	protected override void Awake()
	{
		base.Awake();

		// Values are stored as 1 or 0, so any stored value other than 1 reads as off.
		_music = PlayerPrefs.GetInt("Music", 1) == 1;
		_ads = PlayerPrefs.GetInt("Ads", 1) == 1;
		_firstGame = PlayerPrefs.GetInt("FirstGame", 1) == 1;
		_vibration = PlayerPrefs.GetInt("Vibration", 1) == 1;

		// Writes the loaded values back and applies the audio pause state at startup.
		ConfigureMusic();
		ConfigureVibration();
	}

	private void OnEnable()
	{
		GameController.OnLose += HasPlayed;
	}

	private void OnDisable()
	{
		GameController.OnLose -= HasPlayed;
	}

	private void ConfigureMusic()
	{
		// AudioListener.pause is the opposite of _music, so turning music off silences all audio,
		// not only music.
		if (_music)
		{
			PlayerPrefs.SetInt("Music", 1);
			AudioListener.pause = false;
		}
		else
		{
			PlayerPrefs.SetInt("Music", 0);
			AudioListener.pause = true;
		}
		PlayerPrefs.Save();
	}

	private void ConfigureVibration()
	{
		if (_vibration)
		{
			PlayerPrefs.SetInt("Vibration", 1);
		}
		else
		{
			PlayerPrefs.SetInt("Vibration", 0);
		}
		PlayerPrefs.Save();
	}

	public void ToggleMusic()
	{
		_music = !_music;
		ConfigureMusic();
	}

	public void ToggleVibration()
	{
		_vibration = !_vibration;
		ConfigureVibration();
	}

	public void RemoveAds()
	{
		_ads = false;
		PlayerPrefs.SetInt("Ads", 0);
		PlayerPrefs.Save();
	}

	private void NoAdsPurchase(string id)
	{
		RemoveAds();
	}

	private void HasPlayed()
	{
		// Nothing sets this back to true, so once cleared it stays false on later launches.
		_firstGame = false;
		PlayerPrefs.SetInt("FirstGame", 0);
		PlayerPrefs.Save();
	}
}
