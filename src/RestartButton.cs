using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// Restarts the level when lives remain, otherwise shows a no-lives message.
/// </summary>
public class RestartButton : MonoBehaviour
{
	public Sprite imgNormal;
	public Sprite imgOff;
	
	Button button;

	void Start()
	{
		button = GetComponent<Button> ();
		button.onClick.AddListener(() => {OnClickMe();});
	}

	void OnEnable()
	{
		// The sprite shows whether a restart is possible. It is only set on enable and does not
		// update while the button stays shown.
		GetComponent<Image>().sprite = BonusManager.GetItemBalance("lives") > 0 ? imgNormal : imgOff;
	} 

	void OnClickMe()
	{
		// Une fenetre apparait durant 3 secondes pour bloquer les entrées
		if (Time.time - Prefs.Instance.lastClick >= 3)
		{
			// réinitialise le temps du dernier clic où il n'y a pas eu de blocage
			Prefs.Instance.lastClick = Time.time;
				
			AudioAssistant.Shot("nextPage");

			if (BonusManager.GetItemBalance("lives") > 0){

				GameManager.Instance.reloadLevel(true, true);

            }else{

                // In link games the message text is upper-cased, the same rule used in the other
                // popups.
                if (GameTypeManager.Instance.isLinkGame())
                {
                    GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_noLivesLater"].ToUpper();
                }
                else
                {
                    GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_noLivesLater"];
                }

                
                // The second argument lists other pages, here Shop and Pause.
                UIServerNix.main.ShowPage("DialogMessage", "Shop,Pause");
			}
		}
	} // fin methode
} // fin classe
