/*
 * In Awake, when ads are removed, moves the assigned top bar to anchored position zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAdsOrNot : MonoBehaviour {

    public GameObject UIGameTopBar;

	void Awake () {
	    if (GlobalManager.Instance.RemoveAds)
	    {
            UIGameTopBar.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
		}
	}
}
