/*
 * Chooses, on enable, which of the buy, watch-video and "no luck" elements a continue popup shows.
 * Nothing can be offered unless BonusManager reports an ad is ready. When one is ready, the video
 * is offered after a retry, or on a random roll while the daily ad allowance lasts, and in both
 * cases only if GameManager.haveUseExtaMove is false. The buy and not-enough-coins buttons are set
 * inactive in both branches. As a result, the final block only reacts to the video button's state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BuyOrWatchVideo : MonoBehaviour
{
    public GameObject buyButton;
    public GameObject watchVideoButton;
    public GameObject notEnoughCoinsButton;
	
    public BonusManager.enumBonusType bonusType;
    public Text counterUsePerDay;
    public GameObject contentNoLuck;
    public GameObject[] icns_plus5;
    private int minimumCoinsToBuy = 50000;

    //methodes
    private void OnEnable()
    {
        Debug.Log("BuyOrWatchVideo.OnEnable");
        Debug.Log("isUnityAdsReady : " + BonusManager.Instance.isUnityAdsReady()+" | RetryCount : " +GameManager.Instance.RetryCount);
        if (BonusManager.Instance.isUnityAdsReady())
        {
            buyButton.SetActive(false);
            notEnoughCoinsButton.SetActive(false);

            // Integer Random.Range excludes its upper bound, so rand runs from 1 to
            // chanceToHaveExtraContinue - 1. For example, a value of 101 gives rand <= 10 in 10 of
            // 100 rolls.
            int rand = UnityEngine.Random.Range(1, GlobalManager.Instance.chanceToHaveExtraContinue);
            Debug.Log("rand : " + rand);
            Debug.Log("chance : "+ rand+ " | canShowVideo : " + GameManager.haveUseExtaMove);
            // The first clause offers the video after at least one retry, whatever the roll or
            // daily count. The second clause needs a roll of 10 or less, a daily allowance above
            // zero and an assigned counter label.
            if ((GameManager.Instance.RetryCount > 0 && !GameManager.haveUseExtaMove) || (rand <= 10 && Prefs.Instance.current_extraContinuesPerDayUnityAds.val > 0 && counterUsePerDay != null && !GameManager.haveUseExtaMove))
            {
                if (counterUsePerDay != null) this.counterUsePerDay.transform.parent.gameObject.SetActive(true);
                this.watchVideoButton.SetActive(true);
                contentNoLuck.SetActive(false);

                // The +5 icons are shown only alongside the video offer.
                foreach (GameObject go in icns_plus5)
                {
                    go.SetActive(true);
                }
            }
            else
            {
                this.watchVideoButton.SetActive(false);
                if (counterUsePerDay != null) this.counterUsePerDay.transform.parent.gameObject.SetActive(false);
                contentNoLuck.SetActive(true);

                foreach (GameObject go in icns_plus5)
                {
                    go.SetActive(false);
                }
            }
        }
        else
        {
            // With no ad ready, every offer is hidden and only the "no luck" content stays
            // visible.
            foreach (GameObject go in icns_plus5)
            {
                go.SetActive(false);
            }

            buyButton.SetActive(false);
            notEnoughCoinsButton.SetActive(false);
            this.watchVideoButton.SetActive(false);
            contentNoLuck.SetActive(true);
        }
        
        // Because buyButton is inactive at this point, the remaining daily ad count is shown
        // exactly when the video button is active. The counter's parent is hidden otherwise.
        if (this.counterUsePerDay != null && (buyButton.activeSelf || watchVideoButton.activeSelf))
        {
            this.counterUsePerDay.transform.parent.gameObject.SetActive(true);
            this.counterUsePerDay.text = Prefs.Instance.current_extraContinuesPerDayUnityAds.val.ToString();
        }
        else if ((this.counterUsePerDay != null) && !buyButton.activeSelf && !watchVideoButton.activeSelf)
        {
            this.counterUsePerDay.transform.parent.gameObject.SetActive(false);
        }
    }
}
