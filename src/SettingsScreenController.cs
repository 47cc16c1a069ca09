/*
 * Passes UI button presses on to the game-services and settings singletons. The haptic button
 * toggles vibration and then swaps its sprite to show the new state.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsScreenController : MonoBehaviour {

	[SerializeField]
	private Button _toggleMusicButton;
	[SerializeField]
	private Button _toggleHapticButton;

	[SerializeField]
	private Sprite _hapticOnSprite;
	[SerializeField]
	private Sprite _hapticOffSprite;

	[SerializeField]
	private GameObject _privacyButton; 

	private void Awake()
	{

	}

	public void ButtonLeaderboard()
	{
		MonoSingleton<GameServicesController>.Instance.ShowLeaderboard();
	}

	public void ButtonHaptic()
	{
		MonoSingleton<SettingsController>.Instance.ToggleVibration();
		// Vibration is read after the toggle, so the sprite shows the state the toggle produced.
		_toggleHapticButton.image.sprite = MonoSingleton<SettingsController>.Instance.Vibration ? _hapticOnSprite : _hapticOffSprite;
	}
}
