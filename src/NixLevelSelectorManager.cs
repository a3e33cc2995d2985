/*
 * Drives the level-selector screen as a scene singleton. Awake claims the static instance and
 * writes the star count, Start unpauses and opens levelSetups[0], and showLevelPack rebuilds the
 * shared map from a setup before scrolling toward the last unlocked entry. ShowFriendOnSelector
 * reads map.levels, so it needs a map that is already built. The button handlers share a 0.35 s
 * debounce through Prefs.Instance.lastClick, so an accepted click on any one of them blocks all of
 * them for that window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NixLevelSelectorManager : MonoBehaviour
{
#region INSTANCE

    private static NixLevelSelectorManager instance = null;

    public static NixLevelSelectorManager Instance {
        get { return instance; }
    }

#endregion
#region UNITY_LOOP

    void Awake()
    {
        // A second copy destroys its component and its GameObject, then returns before touching
        // txtStars, which leaves the first instance in place.
        if (instance != null && instance != this) {
            Destroy(this);
            Destroy(this.gameObject);
            return;
        } else {
            instance = this;
        }
        
        // This is shown as total/max, so 42 stars out of 90 reads "42/90".
        txtStars.text = LevelsManagerPrefab.Instance.starsTotal + "/" + LevelsManagerPrefab.Instance.starsMaxAvailable;
        
    }

    void Start()
    {
        GlobalManager.Instance.SetPause(false);
        // Back starts hidden, and the showLevelPack call below sets it again from the setup's
        // selectorType.
        btnBack.SetActive(false);
        //Levels & Packs
        showLevelPack(levelSetups[0],0);

        // Friend scores are requested only when already connected. Avatars are placed later by
        // ShowFriendOnSelector, not here.
        if (FacebookPlugin.Instance.isConnected) {
            FacebookManager.Instance.GetAllFriendsWithScore();
        }
    }

    
#endregion
    /// <summary>
    /// Each score is used as an index into map.levels. An avatar is placed 45 units left of that
    /// level node, so a node at x 300 gets an avatar at x 255. The player's avatar is always
    /// instantiated, but it is moved only when the score is in range. alreadyAdded keeps one avatar
    /// per level: if two friends have score 7, only the first one in allFriends is shown, and a
    /// friend on the player's level gets none.
    /// </summary>
    public void ShowFriendOnSelector()
    {
        List<int> alreadyAdded = new List<int>();
        
        GameObject friendObj;

        friendObj = Instantiate(FacebookManager.Instance.friendPrefab);
        friendObj.transform.FindChild("Image").GetComponent<Image>().overrideSprite = FacebookManager.Instance.myFacebook.picture;
        // Assigning parent keeps the world transform, so localPosition and localScale are set
        // afterwards to place the avatar in map space.
        friendObj.transform.parent = this.map.gameObject.transform;
        
        if (FacebookManager.Instance.myFacebook.score  >= 0  && FacebookManager.Instance.myFacebook.score < this.map.levels.Count)
        {
            Vector3 lvlPos = this.map.levels[FacebookManager.Instance.myFacebook.score].transform.localPosition;
            friendObj.transform.localPosition = new Vector3(lvlPos.x - 45, lvlPos.y, lvlPos.z);
            friendObj.transform.localScale = Vector3.one;
        }
        // The player's score is recorded even when it is out of range, so no friend with that same
        // score gets an avatar.
        alreadyAdded.Add(FacebookManager.Instance.myFacebook.score);

        for ( int i = 0; i < FacebookManager.Instance.allFriends.Count; i++)
        {
            if (!alreadyAdded.Contains(FacebookManager.Instance.allFriends[i].score) && FacebookManager.Instance.allFriends[i].score  >= 0  && FacebookManager.Instance.allFriends[i].score < this.map.levels.Count)
            {
                friendObj = Instantiate(FacebookManager.Instance.friendPrefab);
                friendObj.transform.FindChild("Image").GetComponent<Image>().overrideSprite = FacebookManager.Instance.allFriends[i].picture;

                friendObj.transform.parent = this.map.gameObject.transform;

                Vector3 lvlPos = this.map.levels[FacebookManager.Instance.allFriends[i].score].transform.localPosition ;
                friendObj.transform.localPosition = new Vector3(lvlPos.x - 45, lvlPos.y, lvlPos.z);
                friendObj.transform.localScale = Vector3.one;
                alreadyAdded.Add(FacebookManager.Instance.allFriends[i].score);
            }
        }
    }

#region PUBLIC
    public BonusManager.enumLastVideoRequestType lastVideoRequestType;

    /// <summary>
    /// cleanUp runs first, then every setup field is copied into map before InitMap builds it. idx
    /// picks the first level: with levelsByPack 150, idx 2 gives levelIdxStart 300.
    /// </summary>
    public void showLevelPack(NixItemsForManager item, int idx)
    {
        this.map.cleanUp();

        this.levelList.SetActive(true);

        this.map.prefabBackground = item.prefabBackgrounds ;
        this.map.prefabCloud = item.prefabCloud;
        this.map.prefabBackgroundLast = item.prefabBackgroundLast;
        this.map.backColors = item.backColors;
        this.map.cloudColors = item.cloudColors;
        this.map.backgroundMaterial = item.backgroundMaterial;
        this.map.cloudMaterial = item.cloudMaterial;
        this.map.levelPacksAmount = item.packAmount;
        this.map.levelIdxStart = idx * levelsByPack;
        this.map.selectorType = item.selectorType ;
        
        this.btnHome.SetActive(true);
        // Back is shown for every selector type except Packs; backToPacks returns to
        // packSetups[0].
        this.btnBack.SetActive(item.selectorType != NixItemsForManager.enumSelectorType.Packs);
        
        this.map.maxItemsAmount = LevelsManagerPrefab.Instance.levelByPack; 
        this.map.topMargin = item.topMargin;
        this.map.bottomMargin = item.bottomMargin;
        this.map.cloudsAmount = item.cloudsAmount;

        this.map.InitMap();

        if ( this.map.selectorType == NixItemsForManager.enumSelectorType.Packs ) {
            int idxToSeek = 0;
            Vector3 posLastUnlocked = Vector3.zero;

            // The loop stops at the first locked entry, so the target is the last entry of the
            // unlocked run from the start. If the first entry is locked, the position stays zero.
            for (int i = 0; i < map.packs.Count; i++) {
                if (!map.packs[i].isLocked) {
                    idxToSeek = i;
                    posLastUnlocked = map.packs[i].transform.localPosition ;
                } else {
                    break;
                }
            }

            RectTransform scrollContent = this.scrollRect.content;
            Vector3 posScroll = scrollContent.transform.localPosition;
            // The content moves by half the root height minus the target's y. With a 1920-tall
            // root and a target at y -800, that is 960 + 800 = 1760 up.
            posScroll.y +=  this.uiRoot.GetComponent<RectTransform>().rect.height * .5f - posLastUnlocked.y ;
            scrollContent.transform.localPosition = posScroll;
            
            // After the jump, the content keeps drifting upward from 25 units per second under the
            // ScrollRect's own movement settings.
            this.scrollRect.velocity = Vector2.up * 25;
        }
        else if ( this.map.selectorType == NixItemsForManager.enumSelectorType.Levels ) {

            int idxToSeek = 0;
            Vector3 posLastUnlocked = Vector3.zero;
            
            for (int i = 0; i < map.levels.Count; i++) {
                if (!map.levels[i].isLocked) {
                    idxToSeek = i;
                    posLastUnlocked =  map.levels[i].transform.localPosition ;
                } else {
                    break;
                }
            }
            
            RectTransform scrollContent = this.scrollRect.content;
            Vector3 posScroll = scrollContent.transform.localPosition;
            posScroll.y +=  this.uiRoot.GetComponent<RectTransform>().rect.height * .5f - posLastUnlocked.y ;
            scrollContent.transform.localPosition = posScroll;
            this.scrollRect.velocity = Vector2.up * 25;
        }

        //********* FB Popup

        Prefs.Instance.LevelSelectorShowCount.val++;
        // The counter rises on every call. With no connection in a link game, the popup is
        // scheduled on the 10th, 20th and later showings. It appears 2 seconds later through
        // Invoke, which finds the method by its name string.
        if (!FacebookPlugin.Instance.isConnected && GameTypeManager.Instance.isLinkGame() && Prefs.Instance.LevelSelectorShowCount.val  > 0 &&  Prefs.Instance.LevelSelectorShowCount.val  % 10 == 0)
        {
            Invoke("ShowFacebookPopup", 2);
        }
    }

    private void ShowFacebookPopup()
    {
        AudioAssistant.Shot ("nextPage");
        UIServerNix.main.ShowPage("FacebookPopup");
    }

    /// <summary>
    /// This sets levelIdxStart only; maxItemsAmount comes from
    /// LevelsManagerPrefab.Instance.levelByPack instead.
    /// </summary>
    public int levelsByPack = 150;

    public void backToPacks ()  // BACK BUTTON ONLY
    {
        if (Time.time - Prefs.Instance.lastClick < 0.35f)
            return;

        Prefs.Instance.lastClick = Time.time;

        // This acts only while UIServerNix reports its default page.
        if (UIServerNix.main.isDefaultPage) {
            showLevelPack(this.packSetups [0], 0);
        }
    }

    public void backToHome ()
    {
        if (Time.time - Prefs.Instance.lastClick < 0.35f)
            return;

        Prefs.Instance.lastClick = Time.time;

        if (UIServerNix.main.isDefaultPage) {
            AudioAssistant.Shot ("nextPage");
            LoadingManager.LoadLevel (LoadingManager.enumSceneToLoad.Home);
        }
    }

    public void showBuyHeartsPopup ()
    {
        if (Time.time - Prefs.Instance.lastClick < 0.35f)
            return;

        Prefs.Instance.lastClick = Time.time;
        
        AudioAssistant.Shot ("nextPage");
        UIServerNix.main.ShowPage ("BuyLives");
    }
    
    public void showBuyCoinsPopup ()
    {
        if (Time.time - Prefs.Instance.lastClick < 0.35f)
            return;

        Prefs.Instance.lastClick = Time.time;
        AudioAssistant.Shot ("nextPage");
        UIServerNix.main.ShowPage ("BuyCoins");
    }

    public void showShopPopup ()
    {
        if (Time.time - Prefs.Instance.lastClick < 0.35f)
            return;

        Prefs.Instance.lastClick = Time.time;
        
        AudioAssistant.Shot ("nextPage");
        UIServerNix.main.ShowPage ("Shop");
    }

    public void closePopups ()
    {
        Debug.LogError ("NE PLUS UTILISER ! A MODIFIER !!!!");
    }


#endregion

#region PUBLIC_VARIABLES
    /// <summary>
    /// backToPacks uses packSetups[0] and Start uses levelSetups[0], so each list needs at least
    /// one entry.
    /// </summary>
    public List<NixItemsForManager> packSetups;
    public List<NixItemsForManager> levelSetups;

    public GameObject uiRoot;
    public GameObject levelList;
    public ScrollRect scrollRect;
    /// <summary>
    /// showLevelPack rebuilds this map on every call, and ShowFriendOnSelector reads its level
    /// positions.
    /// </summary>
    public NixLevelMapOptimizer map;
    public GameObject mapCloud;
    public GameObject btnHome;
    public GameObject btnBack;
    public Text txtStars;

#endregion

}
