/*
 * Runs the level selector scene as a singleton. It fills the map with one pack's settings, scrolls
 * toward the furthest unlocked entry, and places Facebook markers for the player and friends on
 * their levels. It also shows the star total and counts visits to trigger a Facebook popup. Its
 * navigation and shop buttons share a 0.35 s click guard stored in Prefs.lastClick, and scene
 * changes go through LoadingManager.LoadLevel.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class NixLevelSelectorManagerV2 : MonoBehaviour
{
	public GameObject uiRoot;
	public GameObject levelList;
	public ScrollRect scrollRect;
	public NixLevelMapOptimizerV2 map;
	
	public GameObject mapCloud;
	public GameObject btnHome;
	public GameObject btnBack;
	
    public Text txtStars;

	// major sections
	public List<NixItemsForManager> packSetups;
	public List<NixItemsForManager> levelSetups;

    public BonusManager.enumLastVideoRequestType lastVideoRequestType;

    public GameObject prefabsGameObjectToDestroyAtPlay;

	private Camera cameramain_;

    /// <summary>
    /// Multiplied by a pack index to get that pack's first level index.
    /// </summary>
    public int levelsByPack = 150;
	
	private static NixLevelSelectorManagerV2 instance = null;
	public static NixLevelSelectorManagerV2 Instance
	{
		get 
		{
			return instance;
		}
	}
	
	void Awake()
	{
		// A second instance destroys itself and its GameObject, so the first manager stays.
		if( instance!=null && instance!=this ) {
			Destroy(this);
            Destroy(gameObject);
			return;
		} else {
			instance = this;
		}
			
        Resources.UnloadUnusedAssets();

        // Shows stars as "total/max", e.g. "42/450".
        txtStars.text = LevelsManagerPrefab.Instance.starsTotal + "/" + LevelsManagerPrefab.Instance.starsMaxAvailable;

        if (Application.isPlaying)
        {
            // Helper objects placed for editing are removed once play starts; DestroyImmediate
            // removes them at once rather than at frame end.
            if(prefabsGameObjectToDestroyAtPlay != null)
                DestroyImmediate(prefabsGameObjectToDestroyAtPlay);
            else
                Debug.LogError("prefabsGameObjectToDestroyAtPlay NOT SET !!!!");
        }

	}

    void Start()
	{
        Cloud.I.enabled = true;

		if(Application.isPlaying == true)
		 {

            if (GameTypeManager.Instance.IsBlobPartyEaster2016 == false)
            {
                // The count is skipped in Easter mode. Every tenth visit (10, 20, ...) by a player
                // not connected to Facebook in a link game opens the Facebook popup after 2 s,
                // while connected players get friend scores fetched instead.
                Prefs.Instance.LevelSelectorShowCount.val++;
                if (FacebookPlugin.Instance.isConnected == false && GameTypeManager.Instance.isLinkGame()
                    && Prefs.Instance.LevelSelectorShowCount.val > 0
                    && Prefs.Instance.LevelSelectorShowCount.val % 10 == 0)
                {
                    Invoke("ShowFacebookPopup", 2f);
                }
                else if (FacebookPlugin.Instance.isConnected)
                {
                    FacebookManager.Instance.GetAllFriendsWithScore();
                }
            }

            AudioAssistant.main.PlayMusic("Menu");
         }
	}

    #region BUTTONS

    public void HomePlayButtonBlobEaster2016Click()
    {
        AudioAssistant.Shot("nextPage");
        PluginScript.Instance.track("LevelSelector/PlayEaster2016");
        LoadingManager.LoadLevel(LoadingManager.enumSceneToLoad.BlobPartyEaster2016LevelSelector);
    }
    #endregion

    public void ShowFriendOnSelector()
	{
        // Without the player's Facebook data, no markers are created.
        if (FacebookManager.Instance.myFacebook == null)
        {
            return;
        }
		List<int> friendIndexes = new List<int>();
		Debug.Log("map.levels_ordered : " + map.levels_ordered);
		Debug.Log("FacebookManager.Instance : " + FacebookManager.Instance);
		GameObject friendItemGO = GameObject.Instantiate(FacebookManager.Instance.friendPrefab);
		Debug.Log("FacebookManager.Instance.myFacebook : " + FacebookManager.Instance.myFacebook);
		FacebookManager.Instance.myFacebook.go = friendItemGO;
		friendItemGO.transform.FindChild("Image").GetComponent<Image>().overrideSprite = FacebookManager.Instance.myFacebook.picture;
		friendItemGO.transform.SetParent(map.gameObject.transform);
		
		// score is used as a level index; the player's marker is always created but only
		// positioned when that index is inside map.levels.
		if (FacebookManager.Instance.myFacebook.score >= 0 && FacebookManager.Instance.myFacebook.score < map.levels.Count) {
			positionFriend(FacebookManager.Instance.myFacebook.score, friendItemGO);
		}	
		
		// Recording used indexes gives each level at most one marker: friends on the player's
		// level are skipped, and among friends the first in allFriends order wins.
		friendIndexes.Add(FacebookManager.Instance.myFacebook.score);
		
		for (int i =0;i< FacebookManager.Instance.allFriends.Count;i++)
		{
			if (!friendIndexes.Contains(FacebookManager.Instance.allFriends[i].score) &&
			    FacebookManager.Instance.allFriends[i].score >= 0 &&
			    FacebookManager.Instance.allFriends[i].score < map.levels.Count) 
			{
				friendItemGO = GameObject.Instantiate(FacebookManager.Instance.friendPrefab);
				FacebookManager.Instance.allFriends[i].go = friendItemGO;
				friendItemGO.transform.FindChild("Image").GetComponent<Image>().overrideSprite = FacebookManager.Instance.allFriends[i].picture;
				friendItemGO.transform.SetParent(map.gameObject.transform);
				positionFriend(FacebookManager.Instance.allFriends[i].score, friendItemGO);
				friendIndexes.Add(FacebookManager.Instance.allFriends[i].score);
			}
		}
	}
	
	private Camera cameramain
	{
		get 
		{
			// Cached camera; Unity's null check also finds a new one when the cached camera has
			// been destroyed.
			if( !cameramain_ )
			{
				cameramain_ = GameObject.FindObjectOfType<Camera>();
			}
			return cameramain_;
		}
	}
	
	private void positionFriend(int indexlevel, GameObject go)
	{
		Vector3 pos = map.levels_ordered[indexlevel].transform.localPosition;
		Debug.Log("transform : " + cameramain.WorldToViewportPoint(go.transform.parent.TransformPoint(pos + new Vector3(-90, 0,0)))); 
		// Probes 90 units left of the level; if that point falls off the left edge (viewport x <
		// 0), the marker goes on the right side instead.
		bool placeToRightSide = (cameramain.WorldToViewportPoint(go.transform.parent.TransformPoint(pos + new Vector3(-90,0,0)))).x < 0f;
		Debug.Log("FRIEND INDEX : " + indexlevel + " " + placeToRightSide);
		
		// E.g. a level at local x 100 puts the marker at 145, mirrored, when the probe is
		// off-screen, and otherwise at 55, unmirrored.
		go.transform.localPosition = new Vector3(pos.x + (placeToRightSide?45:-45), pos.y, pos.z);
		go.transform.localScale = placeToRightSide? new Vector3(-1f,1f,1f):Vector3.one;
		// The image child gets the same scale, so for a mirrored marker the two flips cancel and
		// the picture itself is not mirrored.
		go.transform.FindChild("Image").transform.localScale = go.transform.localScale;
	}

	
	//-------------------------
	// BUILD
	//-------------------------
	public void buildLevelSelector()
	{
		// Requires at least one entry in levelSetups; always opens the first entry as pack 0.
		showLevelPack(levelSetups[0], 0);
	}
	
	//-------------------------
	// CLEAN UP
	//-------------------------
	
	public void cleanUp()
	{
		map.cleanUp();
	}

	//-------------------------
	// OPENING LEVEL PACK (SHOW LEVEL GRIDS OR LEVEL MAP)
	//-------------------------
	
	public void showLevelPack(NixItemsForManager item, int idx)
	{
		// Old content is cleared before the new pack's settings are copied in; InitMap builds from
		// them, so every assignment must come before it.
		map.cleanUp();
		
		levelList.SetActive(true);

		map.prefabBackground = item.prefabBackgrounds;
		map.prefabCloud = item.prefabCloud;
		map.prefabBackgroundLast = item.prefabBackgroundLast;

		map.backColors = item.backColors;
		map.cloudColors = item.cloudColors;

		map.backgroundMaterial = item.backgroundMaterial;
		map.cloudMaterial = item.cloudMaterial;

		map.levelPacksAmount = item.packAmount;
        // E.g. idx 2 with 150 levels per pack starts at level 300.
        map.levelIdxStart = idx * levelsByPack;

		map.selectorType = item.selectorType;

        btnHome.SetActive(true);
        btnBack.SetActive(false);
        
        // Comes from LevelsManagerPrefab, not from levelsByPack.
        map.maxItemsAmount = LevelsManagerPrefab.Instance.levelByPack;

		map.topMargin = item.topMargin;
		map.bottomMargin = item.bottomMargin;

        map.cloudsAmount = item.cloudsAmount;

		map.InitMap();
		
		if(map.selectorType == NixItemsForManager.enumSelectorType.LevelPacks)
		{
			int lastUnlockedPackIdx = 0;
			Vector3 finalPos = Vector3.zero;
			// Walks the packs in order and stops at the first locked one, so finalPos is the last
			// unlocked pack before it; if the first pack is locked it stays zero.
			for(int i = 0; i < map.packs.Count; i++)
			{
				if(map.packs[i].isLocked == false)
				{
					lastUnlockedPackIdx = i;
					finalPos = map.packs[i].transform.localPosition;
				}
				else
				{
					break;
				}
			}
			
			RectTransform rcScroll = scrollRect.content;
			
			Vector3 originalPos = rcScroll.transform.localPosition;
			// Moves the content so that pack sits about mid-screen: e.g. root height 1920 and pack
			// y 2500 shift it by 960 − 2500 = −1540.
			originalPos.y += uiRoot.GetComponent<RectTransform>().rect.height/2f - finalPos.y;
			rcScroll.transform.localPosition =  originalPos;
			
			// A small upward velocity starts a short glide after the jump.
			scrollRect.velocity = Vector2.up * 25f;
		} 
		else if(map.selectorType == NixItemsForManager.enumSelectorType.Levels)
		{
			int lastUnlockedLevelIdx = 0;
			Vector3 finalPos = Vector3.zero;
			for(int i = 0; i < map.levels.Count; i++)
			{
				if(map.levels[i].isLocked == false)
				{
					lastUnlockedLevelIdx = i;
					finalPos = map.levels[i].transform.localPosition;
				}
				else
				{
					break;
				}
			}
			
			RectTransform rcScroll = scrollRect.content;
			
			Vector3 originalPos = rcScroll.transform.localPosition;
			rcScroll.transform.localPosition =  originalPos;
			
			scrollRect.velocity = Vector2.up * 25f;
		}
	}
	
	private void ShowFacebookPopup()
	{
		AudioAssistant.Shot("nextPage");
		UIServerNix.main.ShowPage("FacebookPopup");
	}

	
	//-------------------------
	// NAVIGATION
	//-------------------------
	 
	public void backToHome()
	{
        if (Time.time - Prefs.Instance.lastClick >= 0.35f) {
			Prefs.Instance.lastClick = Time.time;

			// Leaves only when the UI server reports its default page.
			if(UIServerNix.main.isDefaultPage) {
				AudioAssistant.Shot("nextPage");
                if (GameTypeManager.Instance.IsBlobPartyEaster2016)
                {
                    PluginScript.Instance.track("LevelSelectorEaster2016/Home");
                    // Leaving Easter mode resets the skin to Normal before loading home.
                    LevelsManagerPrefab.Instance.KillMeIfIamFamous(false);
                    GameTypeManager.Instance._skintype = GameTypeManager.GameSkinType.Normal;
                }
                else
                {
                    PluginScript.Instance.track("LevelSelector/Home");
                }
                LoadingManager.LoadLevel(LoadingManager.enumSceneToLoad.Home);
			}
		}	
	}

	public void showBuyHeartsPopup()
	{
		if (Time.time - Prefs.Instance.lastClick >= 0.35f) 
		{
			Prefs.Instance.lastClick = Time.time;
			AudioAssistant.Shot("nextPage");
			UIServerNix.main.ShowPage("BuyLives");
		}
	}
	
	public void showBuyCoinsPopup()
	{
		if (Time.time - Prefs.Instance.lastClick >= 0.35f) 
		{
			Prefs.Instance.lastClick = Time.time;
			AudioAssistant.Shot("nextPage");
			UIServerNix.main.ShowPage("BuyCoins");

            if (GameTypeManager.Instance.IsBlobPartyEaster2016)
            {
                PluginScript.Instance.track("LevelSelectorEaster2016/Shop");
            }
            else
            {
                PluginScript.Instance.track("LevelSelector/Shop");
            }

		}
	}
	
	public void showShopPopup()
	{
		if (Time.time - Prefs.Instance.lastClick >= 0.35f) 
		{
			Prefs.Instance.lastClick = Time.time;
			AudioAssistant.Shot("nextPage");
			UIServerNix.main.ShowPage("Shop");
		}
	}
	public void closePopups()
	{
		Debug.LogError("NE PLUS UTILISER ! A MODIFIER !!!!");
	}
}
