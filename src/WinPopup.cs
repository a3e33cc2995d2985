/*
 * Shows the win popup's stars for the count stored in GlobalManager, both on Awake and on each
 * enabling, replaying each shown star's entry animation.
 */
using UnityEngine;
using UnityEngine.UI;
#pragma warning disable 0414
public class WinPopup : MonoBehaviour 
{
	public Image Star1;
	public Image Star2;
	public Image Star3;

    void Awake()
    {
        setStars(GlobalManager.Instance.tmpLastYouWinStars);
    }

    void OnEnable()
	{
        setStars(GlobalManager.Instance.tmpLastYouWinStars);
	}

	/// <summary>
	/// All three stars are hidden first, then the first starCount are shown: 2 shows Star1 and
	/// Star2, 0 or less shows none, and more than 3 shows all three. Each shown star has its scale
	/// set back to one and its animation reset before moving in.
	/// </summary>
	public void setStars(int starCount)
	{
		Star1.gameObject.SetActive(false);
		Star2.gameObject.SetActive(false);
		Star3.gameObject.SetActive(false);

		if (starCount > 0)
		{
			Star1.gameObject.SetActive(true);
			Star1.transform.localScale = new Vector3(1f,1f,1f);
			Star1.GetComponent<GEAnim>().Reset();
			Star1.GetComponent<GEAnim>().MoveIn(eGUIMove.SelfAndChildren);
		}
		if (starCount > 1)
		{
			Star2.gameObject.SetActive(true);
			Star2.transform.localScale = new Vector3(1f,1f,1f);
			Star2.GetComponent<GEAnim>().Reset();
			Star2.GetComponent<GEAnim>().MoveIn(eGUIMove.SelfAndChildren);
		}
		if (starCount > 2)
		{
			Star3.gameObject.SetActive(true);
			Star3.transform.localScale = new Vector3(1f,1f,1f);
			Star3.GetComponent<GEAnim>().Reset();
			Star3.GetComponent<GEAnim>().MoveIn(eGUIMove.SelfAndChildren);
		}
	}
}
