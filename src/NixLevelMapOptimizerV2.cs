/*
 * Builds a vertically scrolling level map inside a ScrollRect and keeps it cheap to draw by hiding
 * what lies off screen. InitMap stacks background tiles and a separate cloud layer, places a level
 * button on each point a tile marks, sizes both layers to fit, and then gathers the buttons,
 * tiles, mini items and clouds into lists sorted from bottom to top. OnEnable loads each button's
 * unlock and star state, hooks OnScroll to the ScrollRect and scrolls to the player's progress
 * point. On each scroll, OnScroll walks every sorted list once, activating only items within the
 * visible band plus a margin, and blends the tile and cloud tints by scroll position. The culling
 * passes depend on the lists having been sorted by InitMap.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class NixLevelMapOptimizerV2 : MonoBehaviour {

	/// <summary>
	/// Only the Levels value makes InitMap create level buttons; any other value leaves the tiles
	/// without buttons.
	/// </summary>
	public NixItemsForManager.enumSelectorType selectorType = NixItemsForManager.enumSelectorType.Levels;

	public ScrollRect scrollRect;
	/// <summary>
	/// Rect of cloudsRoot; InitMap sets its height, and its own local position, not the scroll
	/// content's, drives cloud culling.
	/// </summary>
	private RectTransform cloudRect;

	public GameObject[] prefabBackground;
	public GameObject[] prefabCloud;
	public GameObject prefabBackgroundLast;
	public GameObject prefabLevelButton;
	public GameObject prefabPackButton;

	public GameObject cloudsRoot;
	public RectTransform rtRoot;

	//------------------
	private int levelIdxCounter = 0;
	/// <summary>
	/// Running offset from levelIdxStart used while scanning unlock state; reset to 0 before each
	/// scan.
	/// </summary>
	private int levelUnlockedCounter = 0;
	//------------------

	public List<NixLevelPackButton> packs = new List<NixLevelPackButton>();
	/// <summary>
	/// Level buttons, sorted by ascending local y after InitMap; the culling pass and the
	/// scroll-to-level search rely on this bottom-to-top order.
	/// </summary>
	public List<NixLevelButton> levels = new List<NixLevelButton>();
	public List<NixLevelMapItem> mapItems = new List<NixLevelMapItem>();
	/// <summary>
	/// Mini items sit inside tiles, so their height on the map is their parent's y plus their own
	/// y.
	/// </summary>
	public List<NixLevelMapMiniItem> miniMapItems = new List<NixLevelMapMiniItem>();
	public List<NixLevelCloudItem> cloudItems = new List<NixLevelCloudItem>();

	public Material backgroundMaterial;
	public Material cloudMaterial;

	/// <summary>
	/// Extra margin in map units around the visible band: items are hidden only once they are
	/// 2*offset below it or offset above it, so they become active shortly before they scroll into
	/// view.
	/// </summary>
	public int offset = 50;
	private RectTransform thisRect;

	[HideInInspector]
	public int levelIdxStart = 0;
	[HideInInspector]
	public int maxItemsAmount = 2000;

	public Color[] backColors;
	public Color[] cloudColors;

	public GameObject tmpParentOutOfHierarchy;

	/// <summary>
	/// Top and bottom insets applied to the ScrollRect's RectTransform in InitMap.
	/// </summary>
	public int topMargin;
	public int bottomMargin;

	public Mask scrollMask;
	/// <summary>
	/// Number of background tiles that carry level points; tiles below and above these are filler.
	/// </summary>
	public int levelPacksAmount = 10;
	public int cloudsAmount = 10;

    /// <summary>
    /// Destroys every tracked item at once with DestroyImmediate, which also works in the editor
    /// outside play mode, then empties the lists. Entries already destroyed test false through
    /// Unity's object equality and are skipped.
    /// </summary>
    public void cleanUp()
    {
        for (int i = 0; i < packs.Count; i++)
        {
            if (packs[i])
                DestroyImmediate(packs[i].gameObject);
        }
        for (int i = 0; i < levels.Count; i++)
        {
            if (levels[i])
                DestroyImmediate(levels[i].gameObject);
        }
        for (int i = 0; i < mapItems.Count; i++)
        {
            if (mapItems[i])
                DestroyImmediate(mapItems[i].gameObject);
        }
        for (int i = 0; i < miniMapItems.Count; i++)
        {
            if (miniMapItems[i])
                DestroyImmediate(miniMapItems[i].gameObject);
        }
        for (int i = 0; i < cloudItems.Count; i++)
        {
            if (cloudItems[i])
                DestroyImmediate(cloudItems[i].gameObject);
        }
        packs.Clear();
        levels.Clear();
        mapItems.Clear();
        miniMapItems.Clear();
        cloudItems.Clear();



    }


    /// <summary>
    /// Builds the map from scratch but does not remove children from an earlier call, so cleanUp
    /// should run first to avoid duplicates. The counters restart at 0 and scaleFactor is fixed to
    /// 1, so sizes come from rtRoot's sizeDelta; OnEnable later replaces these with the canvas
    /// values.
    /// </summary>
    public void InitMap () 
	{
		levelIdxCounter = 0;
		levelUnlockedCounter = 0;
		scaleFactor = 1f;
		ScreenHeight = scaleFactor * rtRoot.sizeDelta.y;
		ScreenWidth = scaleFactor * rtRoot.sizeDelta.x;

	    thisRect = GetComponent<RectTransform> ();
		// Content height starts at 0 and grows by the height of each counted tile below.
		thisRect.sizeDelta = new Vector2 (thisRect.sizeDelta.x, 0);
		cloudRect = cloudsRoot.GetComponent<RectTransform>();

		int fillerOffset = 0;
		if (prefabBackgroundLast != null) 
		{
			fillerOffset = 1;
		}
		// Tiles run from index -1, a filler below the first pack, up to levelPacksAmount plus one
		// more slot when prefabBackgroundLast is set, each placed one tile height above the
		// previous.
		for (int i = -1; i < levelPacksAmount + 1 + fillerOffset; i++) 
		{
			GameObject tmpGO;
			// With a last prefab, the slot right after the final pack uses it; the extra tile
			// above it still comes from the regular backgrounds.
			if (prefabBackgroundLast != null && i == levelPacksAmount) 
			{				
				tmpGO = GameObject.Instantiate(prefabBackgroundLast);
				tmpGO.transform.SetParent (transform);
				// Moving each tile to sibling 0 keeps it drawn before the level buttons, which are
				// added as later children.
				tmpGO.transform.SetSiblingIndex (0);
				tmpGO.name = "MapLast";
				tmpGO.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, i * tmpGO.GetComponent<RectTransform>().sizeDelta.y);
				tmpGO.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);			
			}
			else 
			{
				// The modulo cycles through the prefabs; for i = -1 it is negative and Abs turns
				// it into a valid index, e.g. with 3 prefabs -1 % 3 = -1 picks prefab 1.
				tmpGO = GameObject.Instantiate(prefabBackground[Mathf.Abs(i % prefabBackground.Length)]);
				tmpGO.transform.SetParent (transform);
				tmpGO.transform.SetSiblingIndex (0);
				tmpGO.name = "Map" + Common.int2String0000(i);
				tmpGO.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, i * tmpGO.GetComponent<RectTransform>().sizeDelta.y);
				tmpGO.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
			}
			// Only the real pack tiles, 0 to levelPacksAmount-1, receive level buttons.
			if (i > -1 && i < levelPacksAmount) 
			{								
				NixLevelMapItem mapItem = tmpGO.GetComponent<NixLevelMapItem> ();          

                int levelUnlocked = -1;
                if (selectorType == NixItemsForManager.enumSelectorType.Levels)
                    for (int j = 0; j < mapItem.levelPoints.Length; j++)
                    {
                        int levelIdx = levelIdxStart + levelUnlockedCounter;
                        if (LevelsManagerPrefab.Instance.getLevelInfo(levelIdx).Unlocked && (levelIdx > levelUnlocked))
                        {
                            levelUnlocked = levelIdx;
                        }
                        levelUnlockedCounter++;
                    }

                for (int j = 0; j < mapItem.levelPoints.Length; j++) 
				{										
                    if(selectorType == NixItemsForManager.enumSelectorType.Levels)
                    {
						if (maxItemsAmount > levelIdxCounter) 
						{
							GameObject tmpLevelGO = GameObject.Instantiate (prefabLevelButton);
							tmpLevelGO.transform.SetParent (transform);
							tmpLevelGO.name = "Map" + Common.int2String00(i) + "LevelIdx" + Common.int2String0000(levelIdxCounter + levelIdxStart);

							tmpLevelGO.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
							// A point's position is relative to its tile, so the tile's y is added
							// to place the button in content space; x is used as is.
							tmpLevelGO.GetComponent<RectTransform>().anchoredPosition = new Vector2(mapItem.levelPoints[j].GetComponent<RectTransform>().anchoredPosition.x, tmpGO.GetComponent<RectTransform>().anchoredPosition.y + mapItem.levelPoints[j].GetComponent<RectTransform>().anchoredPosition.y);							

							// Buttons start locked, with no stars and not current; OnEnable
							// applies the real state.
							tmpLevelGO.GetComponent<NixLevelButton>().setLevel(levelIdxStart + levelIdxCounter, false, 0, false);														
							tmpLevelGO.GetComponent<NixLevelButton>().setType(LevelsManagerPrefab.Instance.getLevelInfo(levelIdxStart + levelIdxCounter).target);
						}
						levelIdxCounter++;
					}
				}
			}
			if (i > -1) 
			{
				// The -1 filler and the extra top tile lie outside the counted height; the
				// last-prefab tile is counted when present. Example with 10 packs and a last
				// prefab: tiles 0 to 10 add eleven heights.
				if (i < levelPacksAmount + (prefabBackgroundLast != null ? 1 : 0)) 
				{
					thisRect.sizeDelta = new Vector2 (thisRect.sizeDelta.x, thisRect.sizeDelta.y + tmpGO.GetComponent<RectTransform> ().sizeDelta.y);
				}	
			}

	        scrollRect.GetComponent<RectTransform>().offsetMax = new Vector2(0, -topMargin);
	        scrollRect.GetComponent<RectTransform>().offsetMin = new Vector2(0, bottomMargin);
		}

        // The cloud layer's height restarts at 0 and grows with the counted clouds.
        cloudRect.sizeDelta = new Vector2(cloudRect.sizeDelta.x, 0);
		for (int i = -1; i < cloudsAmount + 1; i++) 
		{
			GameObject tmpGO;

			tmpGO = GameObject.Instantiate(prefabCloud[Mathf.Abs(i % prefabCloud.Length)]);
			tmpGO.transform.SetParent (cloudsRoot.transform);
			tmpGO.transform.SetSiblingIndex (0);
			tmpGO.name = "Cloud" + Common.int2String0000(i);
			tmpGO.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, i * tmpGO.GetComponent<RectTransform>().sizeDelta.y);
			tmpGO.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

			// Example with cloudsAmount 10: clouds -1 to 10 are created, and only 0 to 8 add their
			// heights, nine in all, to the cloud layer.
			if (i > -1 && i < cloudsAmount - 1) 
			{					
				cloudRect.sizeDelta = new Vector2 (cloudRect.sizeDelta.x, cloudRect.sizeDelta.y + tmpGO.GetComponent<RectTransform> ().sizeDelta.y);
			}				
		}

        // **************************
        // --- Re-arrange components in accordance with their LocalPositions
        packs = new List<NixLevelPackButton>(GetComponentsInChildren<NixLevelPackButton>());
        // Ascending local y gives the bottom-to-top order the three-stage culling loops require.
        // GetComponentsInChildren without arguments skips inactive objects.
        packs.Sort((a, b) => { return (int)Mathf.Sign(a.transform.localPosition.y - b.transform.localPosition.y); });
        levels = new List<NixLevelButton>(GetComponentsInChildren<NixLevelButton>());
        levels.Sort((a, b) => { return (int)Mathf.Sign(a.transform.localPosition.y - b.transform.localPosition.y); });
        mapItems = new List<NixLevelMapItem>(GetComponentsInChildren<NixLevelMapItem>());
        mapItems.Sort((a, b) => { return (int)Mathf.Sign(a.transform.localPosition.y - b.transform.localPosition.y); });
		miniMapItems = new List<NixLevelMapMiniItem>(GetComponentsInChildren<NixLevelMapMiniItem>());
        // Mini items are ordered by their position within the content, parent tile y plus own y,
        // matching how they are culled.
        miniMapItems.Sort((a, b) => { return (int)Mathf.Sign((a.transform.parent.localPosition.y + a.transform.localPosition.y) - (b.transform.parent.localPosition.y + b.transform.localPosition.y)); });
        cloudItems = new List<NixLevelCloudItem>(cloudsRoot.GetComponentsInChildren<NixLevelCloudItem>());
		cloudItems.Sort((a, b) => { return (int)Mathf.Sign (a.transform.localPosition.y - b.transform.localPosition.y); });
    }

	/// <summary>
	/// Runs on every enable: refreshes scale and screen height from the canvas, reloads each
	/// button's state, subscribes OnScroll, culls once and then scrolls to the progress point.
	/// InitMap must have filled the lists beforehand.
	/// </summary>
	void OnEnable()
	{
		scaleFactor = rtRoot.GetComponent<Canvas>().scaleFactor;

        ScreenHeight = rtRoot.rect.height;
        ScreenWidth = 480;

        thisRect = GetComponent<RectTransform>();
		cloudRect = cloudsRoot.GetComponent<RectTransform> ();

		// Starting at -10 means no button matches when no level is unlocked, so none is marked
		// current. The scan reads levelIdxStart + k for each k below levels.Count and keeps the
		// highest unlocked index.
		int maxUnlocked = -10;
		levelUnlockedCounter = 0;
		for (int i = 0; i < levels.Count; i++) 
		{			
			int levelIdx = levelIdxStart + levelUnlockedCounter;
			if (LevelsManagerPrefab.Instance.getLevelInfo(levelIdx).Unlocked && 
				(levelIdx > maxUnlocked)) 
			{
				maxUnlocked = levelIdx;
			}
			levelUnlockedCounter++;
		}

		for (int i = 0; i < levels.Count; i++) 
		{
			// The last argument marks the highest unlocked level as the current one.
			levels [i].setLevel(
				levels[i].levelIdx,
				LevelsManagerPrefab.Instance.getLevelInfo(levels[i].levelIdx).Unlocked,
				LevelsManagerPrefab.Instance.getLevelInfo(levels[i].levelIdx).Stars,
				levels[i].levelIdx == maxUnlocked
			);
		}

		scrollRect.onValueChanged.AddListener (OnScroll);
		// Starting at the bottom and running OnScroll once sets the initial active set and tint
		// before any scroll event fires.
		scrollRect.verticalNormalizedPosition = 0;
		OnScroll (new Vector2 (0, 0));
		OnScrollLevelBackColor ();

        // --- SCROLL TO LAST LEVEL (OPENED, BUT NOT COMPETED)
        int nextIdx = 0;
        Vector3 lastPosition = Vector3.zero;
        // Walks upward from the bottom and stops at the first locked button, so the target is the
        // last unlocked level before any gap, not necessarily the highest unlocked one. If the
        // first button is locked, lastPosition stays zero.
        for (int i=0;i<levels.Count;i++) 
		{
            if (!levels[i].isLocked)
            {
                nextIdx = i;
                lastPosition = levels[i].transform.localPosition;
            }
            else
            {
                break;
            }
		}
        RectTransform content = scrollRect.content;
        Vector3 contentPosition = content.transform.localPosition;
        // Moves the content by half the root height minus the target's y. Example: root height 800
        // and target y 1500 shift the content by 400 - 1500 = -1100.
        contentPosition.y += rtRoot.GetComponent<RectTransform>().rect.height / 2f - lastPosition.y;
        content.transform.localPosition = contentPosition;
        // A small upward velocity makes the ScrollRect keep moving briefly from this position.
        scrollRect.velocity = Vector2.up * 50f;
    }
	
	/// <summary>
	/// Keeps a second copy of the buttons sorted by GameObject name, which InitMap builds from the
	/// tile number followed by the level index.
	/// </summary>
	void Start () 
	{
		levels_ordered = new List<NixLevelButton> (levels);
		levels_ordered.Sort ((a, b) => {
			return string.Compare(a.gameObject.name,b.gameObject.name);
		});
	}

	public List<NixLevelButton> levels_ordered;
	int ScrollRatio;

	/// <summary>
	/// Each layer is culled before the tints are recomputed; the argument is passed on, but the
	/// passes read positions directly.
	/// </summary>
	void OnScroll (Vector2 arg0)
	{
		OnScrollLevelButtons (arg0);
		OnScrollLevelPackButons (arg0);
		OnScrollLevelMaps (arg0);
		OnScrollLevelClouds (arg0);		
		OnScrollLevelMapItems (arg0);
		OnScrollLevelBackColor ();
		OnScrollLevelCloudColor ();
	}

	void OnScrollLevelBackColor()
	{
		// colorIdx + 1 is indexed, so at least two colours are needed. Below 0, val clamps to 0,
		// ratio goes negative and Color.Lerp clamps it to 0.
		float val = scrollRect.verticalNormalizedPosition * (backColors.Length - 1);
		val = Mathf.Clamp (val, 0, backColors.Length - 2);

		int colorIdx = (int)(val);
		float step = 1.0f / (backColors.Length - 1);
		// Example with 5 colours: step is 0.25. At position 0.6, val is 2.4 and colorIdx is 2, and
		// ratio is (0.6 % 0.25) / 0.25 = 0.4, so the colour is 40% of the way from colour 2 to colour 3.
		float ratio = (scrollRect.verticalNormalizedPosition % step) / step;
		// The top (where the modulo gives 0) and overscroll past it force the blend to the far
		// colour of the last pair.
		if (scrollRect.verticalNormalizedPosition >= 1) 
		{
			ratio = 1f;
		}

		for (int i = 0; i < mapItems.Count; i++) 
		{
			mapItems[i].GetComponent<Image> ().color = Color.Lerp(backColors[colorIdx], backColors[colorIdx+1], ratio);
		}
	}

	/// <summary>
	/// Same blend as OnScrollLevelBackColor, applied to the cloud images with cloudColors, which
	/// likewise needs at least two entries.
	/// </summary>
	void OnScrollLevelCloudColor()
	{
		float val = scrollRect.verticalNormalizedPosition * (cloudColors.Length - 1);
		val = Mathf.Clamp (val, 0, cloudColors.Length - 2);

		int colorIdx = (int)(val);
		float step = 1.0f / (cloudColors.Length - 1);
		float ratio = (scrollRect.verticalNormalizedPosition % step) / step;
		if (scrollRect.verticalNormalizedPosition >= 1) 
		{
			ratio = 1f;
		}

		for (int i = 0; i < cloudItems.Count; i++) 
		{
			cloudItems[i].GetComponent<Image> ().color = Color.Lerp(cloudColors[colorIdx], cloudColors[colorIdx+1], ratio);
		}
	}

	/// <summary>
	/// Set in InitMap and again in OnEnable; culling compares item y times scaleFactor with the
	/// content offset and ScreenHeight.
	/// </summary>
	float ScreenHeight;
	float ScreenWidth;
	float scaleFactor;

	/// <summary>
	/// Walks the bottom-to-top list once as a three-stage state machine: stage 0 hides buttons
	/// below the band, stage 1 shows buttons inside it, and stage 2 hides every remaining one
	/// above. Each stage change decrements i, so the same button is tested again by the next stage.
	/// Example: content y -1000, offset 50, ScreenHeight 800 and scaleFactor 1 give a shown band
	/// from 900 to 1850.
	/// </summary>
	void OnScrollLevelButtons (Vector2 arg0)
	{		
		int stageFlag = 0;
		for(int i = 0; i < levels.Count; i++)
		{
			switch (stageFlag) 
			{
			case 0: // --- CHECK UNVISIBLE RECTS BEHIND LOWER MASK BORDER
				if ((levels [i].transform.localPosition.y) * scaleFactor < -scrollRect.content.localPosition.y - offset * 2) 
				{					
					if (levels [i].gameObject.activeSelf) 
					{
						levels [i].gameObject.SetActive (false);
					} 
					else 
					{
						// Items already in the right state only have their transform's hasChanged
						// flag cleared.
						levels [i].gameObject.transform.hasChanged = false;
					}
				} 
				else 
				{
					stageFlag += 1;
					i -= 1;
				}
				break;			
			case 1: // --- CHECK UNVISIBLE RECTS IN TOP MASK BORDER
				if ((levels [i].transform.localPosition.y) * scaleFactor < -scrollRect.content.localPosition.y + ScreenHeight + offset) {
					if (!levels [i].gameObject.activeSelf) {
						levels [i].gameObject.SetActive (true);
					} else {
						levels [i].gameObject.transform.hasChanged = false;
					}
				} 
				else 
				{
					stageFlag += 1;
					i -= 1;
				}
				break;
			case 2: // --- CHECK UNVISIBLE RECTS ABOVE UPPER MASK BORDER
				if (levels [i].gameObject.activeSelf) {
					levels [i].gameObject.SetActive (false);
				} else {
					levels [i].gameObject.transform.hasChanged = false;
				}
				break;
			}
		}
	}

	/// <summary>
	/// Same three-stage pass as OnScrollLevelButtons, applied to the pack buttons.
	/// </summary>
	void OnScrollLevelPackButons(Vector2 arg0)
	{
		int stageFlag = 0;
		for(int i = 0; i < packs.Count; i++)
		{
			switch (stageFlag) 
			{
			case 0: // --- CHECK UNVISIBLE RECTS BEHIND LOWER MASK BORDER
				if ((packs [i].transform.localPosition.y) * scaleFactor < -scrollRect.content.localPosition.y - offset * 2) 
				{					
					if (packs [i].gameObject.activeSelf) 
					{
						packs [i].gameObject.SetActive (false);
					} 
					else 
					{
						packs [i].gameObject.transform.hasChanged = false;
					}
				} 
				else 
				{
					stageFlag += 1;
					i -= 1;
				}
				break;			
			case 1: // --- CHECK UNVISIBLE RECTS IN TOP MASK BORDER
				if ((packs [i].transform.localPosition.y) * scaleFactor < -scrollRect.content.localPosition.y + ScreenHeight + offset) {
					if (!packs [i].gameObject.activeSelf) {
						packs [i].gameObject.SetActive (true);
					} else {
						packs [i].gameObject.transform.hasChanged = false;
					}
				} 
				else 
				{
					stageFlag += 1;
					i -= 1;
				}
				break;
			case 2: // --- CHECK UNVISIBLE RECTS ABOVE UPPER MASK BORDER
				if (packs [i].gameObject.activeSelf) {
					packs [i].gameObject.SetActive (false);
				} else {
					packs [i].gameObject.transform.hasChanged = false;
				}
				break;
			}
		}
	}

	void OnScrollLevelMaps(Vector2 arg0)
	{
		int stageFlag = 0;
		for (int i = 0; i < mapItems.Count; i++) 
		{
			switch (stageFlag) 
			{
			case 0: // --- CHECK UNVISIBLE RECTS BEHIND LOWER MASK BORDER
				// Subtracting the tile height lowers the hide threshold, so a tile whose position
				// lies up to one height below the band stays active. Example: content y -1000,
				// height 1000 and offset 50 give a threshold of -100, so a tile at 0 stays shown.
				if ((mapItems [i].transform.localPosition.y) * scaleFactor < -scrollRect.content.localPosition.y - mapItems[i].height * scaleFactor - offset * 2) 
				{					
					if (mapItems [i].gameObject.activeSelf) 
					{
						mapItems [i].gameObject.SetActive (false);
					} 
					else 
					{
						mapItems [i].gameObject.transform.hasChanged = false;
					}
				} 
				else 
				{
					stageFlag += 1;
					i -= 1;
				}
				break;			
			case 1: // --- CHECK UNVISIBLE RECTS IN TOP MASK BORDER
				if ((mapItems [i].transform.localPosition.y) * scaleFactor < -scrollRect.content.localPosition.y + ScreenHeight + offset) {
					if (!mapItems [i].gameObject.activeSelf) {
						mapItems [i].gameObject.SetActive (true);
					} else {
						mapItems [i].gameObject.transform.hasChanged = false;
					}
				} 
				else 
				{
					stageFlag += 1;
					i -= 1;
				}
				break;
			case 2: // --- CHECK UNVISIBLE RECTS ABOVE UPPER MASK BORDER
				if (mapItems [i].gameObject.activeSelf) {
					mapItems [i].gameObject.SetActive (false);
				} else {
					mapItems [i].gameObject.transform.hasChanged = false;
				}
				break;
			}
		}
	}

	void OnScrollLevelClouds(Vector2 arg0)
	{
		int stageFlag = 0;
		for (int i = 0; i < cloudItems.Count; i++) 
		{
			switch (stageFlag) 
			{
			case 0: // --- CHECK UNVISIBLE RECTS BEHIND LOWER MASK BORDER
				// Clouds are measured against cloudsRoot's own position instead of the scroll
				// content, so they cull relative to wherever the cloud layer has been moved.
				if ((cloudItems [i].transform.localPosition.y) * scaleFactor < -cloudRect.localPosition.y - cloudItems[i].height * scaleFactor - offset * 2) 
				{					
					if (cloudItems [i].gameObject.activeSelf) 
					{
						cloudItems [i].gameObject.SetActive (false);
					} 
					else 
					{
						cloudItems [i].gameObject.transform.hasChanged = false;
					}
				} 
				else 
				{
					stageFlag += 1;
					i -= 1;
				}
				break;			
			case 1: // --- CHECK UNVISIBLE RECTS IN TOP MASK BORDER
				if ((cloudItems [i].transform.localPosition.y) * scaleFactor < -cloudRect.localPosition.y + ScreenHeight + offset) {
					if (!cloudItems [i].gameObject.activeSelf) {
						cloudItems [i].gameObject.SetActive (true);
					} else {
						cloudItems [i].gameObject.transform.hasChanged = false;
					}
				} 
				else 
				{
					stageFlag += 1;
					i -= 1;
				}
				break;
			case 2: // --- CHECK UNVISIBLE RECTS ABOVE UPPER MASK BORDER
				if (cloudItems [i].gameObject.activeSelf) {
					cloudItems [i].gameObject.SetActive (false);
				} else {
					cloudItems [i].gameObject.transform.hasChanged = false;
				}
				break;
			}
		}
	}

	void OnScrollLevelMapItems (Vector2 arg0)
	{
		int stageFlag = 0;		
		for(int i = 0; i < miniMapItems.Count; i++)
		{
			// Destroyed entries are skipped without changing the stage.
			if (!miniMapItems [i])
				continue;

			switch (stageFlag) 
			{
			case 0: // --- CHECK UNVISIBLE RECTS BEHIND LOWER MASK BORDER
				// Positions are parent tile y plus own y, matching the sort order from InitMap.
				if ((miniMapItems[i].transform.parent.localPosition.y + miniMapItems[i].transform.localPosition.y) * scaleFactor < -scrollRect.content.localPosition.y - offset * 2) 
				{					
					if (miniMapItems [i].gameObject.activeSelf) 
					{
						miniMapItems [i].gameObject.SetActive (false);
					} 
					else 
					{
						miniMapItems [i].gameObject.transform.hasChanged = false;
					}
				} 
				else 
				{
					stageFlag += 1;
					i -= 1;
				}
				break;			
			case 1: // --- CHECK UNVISIBLE RECTS IN TOP MASK BORDER
				// In stage 1 a match leaves the switch early; in every other case control reaches
				// the stage change below, and the item is tested again in stage 2.
				if (miniMapItems [i]) 
				{
					if ((miniMapItems [i].transform.parent.localPosition.y + miniMapItems [i].transform.localPosition.y) * scaleFactor < -scrollRect.content.localPosition.y + ScreenHeight + offset) 
					{
						if (!miniMapItems [i].gameObject.activeSelf) 
						{
							miniMapItems [i].gameObject.SetActive (true);
						} 
						else 
						{
							miniMapItems [i].gameObject.transform.hasChanged = false;
						}
						break;
					}
				}
				stageFlag += 1;
				i -= 1;
				break;
			case 2: // --- CHECK UNVISIBLE RECTS ABOVE UPPER MASK BORDER
				if (miniMapItems [i].gameObject.activeSelf) {
					miniMapItems [i].gameObject.SetActive (false);
				} else {
					miniMapItems [i].gameObject.transform.hasChanged = false;
				}
				break;
			}
		}
	}
}
