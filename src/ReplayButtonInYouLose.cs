using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// Replays the level, or asks for a life first when none are left.
/// </summary>
public class ReplayButtonInYouLose : MonoBehaviour
{
    Button button;

    void Start()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(() => { OnClickMe(); });
    }

    public void OnClickMe()
	{
		// Une fenetre apparait durant 3 secondes pour bloquer les entrées
		if (Time.time - Prefs.Instance.lastClick >= 3)
		{
			// réinitialise le temps du dernier clic où il n'y a pas eu de blocage
			Prefs.Instance.lastClick = Time.time;
			
			// At zero lives, heart hiding is suppressed for the next lose popup and MoreLife is
			// called.
			if (BonusManager.livesLeft <= 0){

                GameManager.Instance.DoNotDisplayHeartHideAtNextDisplay = true;
                GameManager.Instance.MoreLife();
			}else{

			    GameManager.Instance.reloadLevel(true, false);
            }
		}
	} // fin methode
	
} // fin classe
