using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// Toggles sound effect mute and swaps the icon.
/// </summary>
public class SoundButton : MonoBehaviour
{
	public Sprite soundOnImage;				
	public Sprite soundOffImage;	
	
	Button button;

	void Start()
	{
		button = GetComponent<Button> ();
		button.onClick.AddListener(() => {OnClickMe();});
	}

	void OnEnable()
	{
		GetComponent<Image>().sprite = AudioAssistant.main.muteSound ? soundOffImage : soundOnImage;
	} 

	void OnClickMe()
	{
		if (Time.time - Prefs.Instance.lastClick >= 0.35f)
		{
			// réinitialise le temps du dernier clic où il n'y a pas eu de blocage
			Prefs.Instance.lastClick = Time.time;

			AudioAssistant.main.MuteSoundButton();

			GetComponent<Image>().sprite = AudioAssistant.main.muteSound ? soundOffImage : soundOnImage;
			
			// The click sound plays only after unmuting, so muting stays silent.
			if (!AudioAssistant.main.muteSound)
			{
				AudioAssistant.Shot("click");
				AudioAssistant.Shot("buttonClick");
			}
		}
	} // fin methode
} // fin classe
