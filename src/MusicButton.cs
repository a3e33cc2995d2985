using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// Toggles music mute and swaps the icon to match.
/// </summary>
public class MusicButton : MonoBehaviour
{
	public Sprite musicOnImage;				
	public Sprite musicOffImage;		
	
	Button button;

	void Start()
	{
		button = GetComponent<Button> ();
		button.onClick.AddListener(() => {OnClickMe();});
	}

	/// <summary>
	/// The icon is refreshed each time the button is shown, in case mute changed elsewhere.
	/// </summary>
	void OnEnable()
	{
		GetComponent<Image>().sprite = AudioAssistant.main.muteMusic ? musicOffImage : musicOnImage;
	} 

	void OnClickMe()
	{
		// The 0.35 s window uses the same shared lastClick as the other buttons.
		if (Time.time - Prefs.Instance.lastClick >= 0.35f)
		{
			// réinitialise le temps du dernier clic où il n'y a pas eu de blocage
			Prefs.Instance.lastClick = Time.time;
				
			AudioAssistant.main.MuteMusicButton (true);
			AudioAssistant.Shot("click");

			// The sprite is read back after the toggle, so it follows the real mute state.
			GetComponent<Image>().sprite = AudioAssistant.main.muteMusic ? musicOffImage : musicOnImage;
		}
	} // fin methode
} // fin classe
