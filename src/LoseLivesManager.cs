/*
 * Sets up the lose popup's hearts and replay buttons each time it is enabled, from BonusManager's
 * lives count. Hearts below the count stay full. The heart at the count plays its hide animation,
 * unless GameManager's flag asks for it to be hidden outright, and the counter is moved onto it.
 * The flag is cleared at the end, so it covers one showing only.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LoseLivesManager : MonoBehaviour 
{
	/// <summary>
	/// Hearts in display order; OnEnable reads indices 0 to 4, so at least five entries are needed.
	/// </summary>
	public LifeInLosePopup[] lifes;
	public GameObject replayButton;
	public GameObject replayButtonAddLife;

	public Button AddMoreLifeButton;

	public RectTransform counter;
	

	
    void OnEnable()
    {
		// A full stock is lowered to maxLives - 1 so the lost life shows. With max 5 and 5 left,
		// lives become 4 and heart 4 animates out. Only on the popup's first showing, so a life
		// bought from it is kept.
		if (BonusManager.livesLeft >= BonusManager.Instance.maxLives && !shown)
		{
			BonusManager.setItemValueByForce("lives", BonusManager.Instance.maxLives - 1);
			LivesManager.checkLife();
			AddMoreLifeButton.interactable = false;
		}
		else
		{
			AddMoreLifeButton.interactable = true;
		}
		
		Debug.Log("BonusManager.livesLeft = " + BonusManager.livesLeft);

		// With 3 lives, hearts 0 to 2 stay full, heart 3 plays its hide animation and heart 4
		// stays off. With 0 lives, heart 0 is the one animated.
		for (int i = 0; i < 5; i++)
		{
			if (BonusManager.livesLeft > i)
			{
				Debug.Log("coeur : " + i + " actif");
				lifes[i].Heart.enabled = true;
				lifes[i].Heart.transform.localScale = Vector3.one;
				lifes[i].geAnim.enabled = false;
			}
			else if (BonusManager.livesLeft == i)
			{
				Debug.Log("coeur : " + i + " animé pour désactivation");
				if (GameManager.Instance.DoNotDisplayHeartHideAtNextDisplay == true)
				{
					lifes[i].Heart.enabled = false;
					lifes[i].geAnim.enabled = false;
				}
				else
				{
					lifes[i].Heart.enabled = true;
					lifes[i].geAnim.enabled = true;
					StartCoroutine(lifes[i].HideThisHeartNow());
				}

				// The counter is moved under the heart being lost, and positionCounter then places
				// it on that heart.
				if (counter)
				{
					counter.SetParent(lifes[i].transform);
					StartCoroutine(positionCounter());
				}
			}
			else
			{
				Debug.Log("coeur : " + i + " caché");
				lifes[i].Heart.enabled = false;
				lifes[i].geAnim.enabled = false;
			}
		}

		// At zero lives the replay button is hidden unless displayReplayButtonAtZeroLife is set.
		// When it is shown at zero, the add-life variant is shown with it; above zero that variant
		// is hidden.
		if (BonusManager.livesLeft <= 0 && !displayReplayButtonAtZeroLife)
		{
			replayButton.SetActive(false);
		}
		else
		{
			if (BonusManager.livesLeft <= 0 && replayButtonAddLife != null)
			{
				replayButtonAddLife.SetActive(true);
			}
			else if (replayButtonAddLife != null)
			{
				replayButtonAddLife.SetActive(false);
			}
			replayButton.SetActive(true);
		}

		GameManager.Instance.DoNotDisplayHeartHideAtNextDisplay = false;
		shown = true;
		
    }

	/// <summary>
	/// SetParent keeps the world position by default, so the local scale and anchored position are
	/// set back to one and zero on each of ten frames.
	/// </summary>
	IEnumerator positionCounter()
	{
		int i = 0;
		while (i < 10)
		{
			counter.localScale = Vector3.one;
			counter.anchoredPosition = Vector2.zero;
			yield return 1;
			i++;
		}
	}

	/// <summary>
	/// Lets the replay button stay visible at zero lives.
	/// </summary>
	public bool displayReplayButtonAtZeroLife = false;
	/// <summary>
	/// Set after the first OnEnable, so the lowering of a full stock happens only once per
	/// instance.
	/// </summary>
	bool shown;
}
