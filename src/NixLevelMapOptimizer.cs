/*
 * Builds a vertically scrolling level map inside a ScrollRect and keeps it cheap to draw. InitMap
 * stacks background pieces and a separate column of clouds, and places a level button on each
 * point of each level piece. It then sizes the content to the pieces and gathers buttons, pack
 * buttons, pieces, mini items and clouds into lists sorted by height. On every second scroll
 * event, OnScroll walks each sorted list once, enabling only objects near the visible window, and
 * blends the shared background and cloud material colors by scroll position. cleanUp destroys what
 * the lists hold.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NixLevelMapOptimizer : MonoBehaviour {
	/// <summary>
	/// Only Levels mode reads level info and creates level buttons; other modes still build
	/// backgrounds and clouds.
	/// </summary>
	public NixItemsForManager.enumSelectorType selectorType = NixItemsForManager.enumSelectorType.Levels;
	public ScrollRect					scrollRect;
	private RectTransform				cloudRect;

	public GameObject[]					prefabBackground;
	public GameObject[]					prefabCloud;
	public GameObject					prefabBackgroundLast;
	public GameObject					prefabLevelButton;
	public GameObject					prefabPackButton;
	public GameObject					cloudsRoot;

	public RectTransform				rtRoot;
	/// <summary>
	/// Pixel margin for culling: objects stay active down to twice this below the window and up to
	/// this above it.
	/// </summary>
	public int							offset = 50; // for save replints on screen

	public List<NixLevelPackButton>		packs = new List<NixLevelPackButton>();

	public List<NixLevelButton>			levels = new List<NixLevelButton>();
	public List<NixLevelMapItem>		mapItems = new List<NixLevelMapItem>();
	public List<NixLevelMapMiniItem>	miniMapItems = new List<NixLevelMapMiniItem>();
	public List<NixLevelCloudItem>		cloudItems = new List<NixLevelCloudItem>();
	/// <summary>
	/// Number of background pieces that carry level points; InitMap adds one piece below them and
	/// one or two above.
	/// </summary>
	public int							levelPacksAmount = 10;
	public int							cloudsAmount = 10;
	/// <summary>
	/// levelIdxCounter counts level points placed so far, including those past maxItemsAmount that
	/// get no button; levelUnlockedCounter runs the same count for the unlocked scan.
	/// </summary>
	private int							levelIdxCounter = 0;
	private int							levelUnlockedCounter = 0;

	public Material						backgroundMaterial;
	public Material						cloudMaterial;

	/// <summary>
	/// Global index of this map's first level; point n of the map, counted from the bottom piece,
	/// shows level levelIdxStart + n.
	/// </summary>
	[HideInInspector]
	public int							levelIdxStart;

	private RectTransform				thisRect;
	/// <summary>
	/// Cap on level buttons created; points beyond it stay empty but still advance the index.
	/// </summary>
	[HideInInspector]
	public int							maxItemsAmount;
	public Color[]						backColors;
	public Color[]						cloudColors;

	public GameObject					tmpParentOutOfHierarchy;

	public int							topMargin = 0;
	public int							bottomMargin = 0;
	public Mask							scrollMask;	

	/// <summary>
	/// Window height in content units, taken from rtRoot in InitMap; the culling passes use it for
	/// the top edge.
	/// </summary>
	private float						ScreenHeight;
	private float						ScreenWidth;
	private float						scaleFactor;

	/// <summary>
	/// Counts scroll events so OnScroll can skip every other one.
	/// </summary>
	private int 						ScrollRatio = 0;

	void Awake() {
	}

	/// <summary>
	/// Destroys the objects held in the four lists right away; the Unity null test skips entries
	/// already destroyed. The lists keep their entries until InitMap replaces them with new lists.
	/// </summary>
	public void cleanUp() {
		for(int i = 0; i < packs.Count; i++) {
			if(packs[i])
				DestroyImmediate(packs[i].gameObject);
		}

		for(int i = 0; i < levels.Count; i++) {
			if(levels[i])
				DestroyImmediate(levels[i].gameObject);
		}

		for(int i = 0; i < mapItems.Count; i++) {
			if(mapItems[i])
				DestroyImmediate(mapItems[i].gameObject);
		}

		for(int i = 0; i < cloudItems.Count; i++) {
			if(cloudItems[i])
				DestroyImmediate(cloudItems[i].gameObject);
		}
	}

	/// <summary>
	/// The lists are rebuilt from active children before the first OnScroll disables anything,
	/// since GetComponentsInChildren skips inactive objects by default.
	/// </summary>
	public void InitMap() {
		levelIdxCounter = 0;
		levelUnlockedCounter = 0;

		scaleFactor = 1f;

		ScreenHeight = scaleFactor * rtRoot.sizeDelta.y;
		ScreenWidth = scaleFactor * rtRoot.sizeDelta.x;

		thisRect = GetComponent<RectTransform>();
		// Content height starts at zero and grows by each counted piece's height below.
		thisRect.sizeDelta = new Vector2(thisRect.sizeDelta.x, 0);

		cloudRect = cloudsRoot.GetComponent<RectTransform>();

		// create the background of each level pack
		int addOne = 0;
		// -1 means no unlocked level was found, so no button gets the current mark.
		int highestUnlockedIdx = -1;
		if(prefabBackgroundLast != null)
			addOne = 1;
		
		// i runs from -1 to levelPacksAmount + addOne: one filler piece below the first pack, the
		// level pieces 0 to levelPacksAmount - 1, then the top piece or pieces. With 10 packs and
		// a last prefab that makes 13 pieces, i from -1 to 11.
		for(int i = -1; i < levelPacksAmount + 1 + addOne; i++)	{
			GameObject tmpBackGO;
			// With a last prefab, the piece at i == levelPacksAmount uses it; the one above it, at
			// levelPacksAmount + 1, takes a regular prefab.
			if(prefabBackgroundLast != null && i == levelPacksAmount) {
				tmpBackGO = GameObject.Instantiate(prefabBackgroundLast);
				tmpBackGO.transform.SetParent(this.transform);
				// Sibling index 0 puts each new piece first among the children, so it is drawn
				// behind everything created before it, including earlier buttons.
				tmpBackGO.transform.SetSiblingIndex(0);
				tmpBackGO.name = "MapLast";
				// Pieces stack at index times their own height, so the prefabs need a shared
				// height for the pieces to meet; i = -1 lands one height below zero.
				tmpBackGO.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, i * tmpBackGO.GetComponent<RectTransform>().sizeDelta.y);
				tmpBackGO.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

				tmpBackGO.GetComponent<Image>().material = backgroundMaterial;
			} else {
				// C# keeps the sign in %, so Abs maps the -1 filler to a valid index: with 3
				// prefabs, -1 % 3 is -1 and Abs gives 1.
				tmpBackGO = GameObject.Instantiate(prefabBackground[Mathf.Abs(i % prefabBackground.Length)]);
				tmpBackGO.transform.SetParent(this.transform);
				tmpBackGO.transform.SetSiblingIndex(0);
				tmpBackGO.name = "Map" + Common.int2String0000(i);
				tmpBackGO.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, i * tmpBackGO.GetComponent<RectTransform>().sizeDelta.y);
				tmpBackGO.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

				tmpBackGO.GetComponent<Image>().material = backgroundMaterial;
			}

			// Only pieces 0 to levelPacksAmount - 1 carry level points; the filler and top pieces
			// are decoration.
			if(i > -1 && i < levelPacksAmount) {
				NixLevelMapItem mapItem = tmpBackGO.GetComponent<NixLevelMapItem>();

				if(selectorType == NixItemsForManager.enumSelectorType.Levels) {
					// First pass over this piece's points: raises the map's highest unlocked level
					// index so far, so that one button can be marked as the current level. It
					// advances levelUnlockedCounter in step with levelIdxCounter below.
					for(int j = 0; j < mapItem.levelPoints.Length; j++) {
						int idx = levelIdxStart + levelUnlockedCounter;
						if(LevelsManagerPrefab.Instance.getLevelInfo(idx).Unlocked) {
							if(idx > highestUnlockedIdx)
								highestUnlockedIdx = idx;
						}
						levelUnlockedCounter++;
					}
				}

				// create level buttons and position them on the background piece map
				for(int j = 0; j < mapItem.levelPoints.Length; j++) {
					if(selectorType == NixItemsForManager.enumSelectorType.Levels) {
						// Buttons stop once maxItemsAmount is reached, but levelIdxCounter still
						// advances, so later pieces keep their indexes in step with
						// levelUnlockedCounter.
						if(maxItemsAmount > levelIdxCounter) {
							GameObject tmpLvlGO;
							tmpLvlGO = GameObject.Instantiate(prefabLevelButton);
							tmpLvlGO.transform.SetParent(this.transform);
							tmpLvlGO.name = "Map" + Common.int2String00(i) + "LevelIdx" + Common.int2String0000(levelIdxCounter + levelIdxStart);
							tmpLvlGO.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
							// The button's x is the point's x, and its y is the piece's y plus the
							// point's y, because buttons are children of this map and not of the
							// piece.
							tmpLvlGO.GetComponent<RectTransform>().anchoredPosition = new Vector2(mapItem.levelPoints[j].GetComponent<RectTransform>().anchoredPosition.x, tmpBackGO.GetComponent<RectTransform>().anchoredPosition.y + mapItem.levelPoints[j].GetComponent<RectTransform>().anchoredPosition.y);
							// The last argument is true only if this level equals the highest
							// unlocked index found so far, which already covers every point of
							// this piece.
							tmpLvlGO.GetComponent<NixLevelButton>().setLevel(levelIdxStart + levelIdxCounter, LevelsManagerPrefab.Instance.getLevelInfo(levelIdxStart + levelIdxCounter).Unlocked, LevelsManagerPrefab.Instance.getLevelInfo(levelIdxStart + levelIdxCounter).Stars, levelIdxStart + levelIdxCounter == highestUnlockedIdx);

							tmpLvlGO.GetComponent<NixLevelButton>().setType(LevelsManagerPrefab.Instance.getLevelInfo(levelIdxStart + levelIdxCounter).target);
						}
						levelIdxCounter++;
					}
				}
			}
			// calculate whole map lenght
			if(i > -1) {
				// Counts pieces 0 to levelPacksAmount - 1, plus the last prefab piece if there is
				// one; the filler below and the extra top piece add no height. With 10 packs and
				// no last prefab, 10 of the 12 pieces count.
				if(i < levelPacksAmount + (prefabBackgroundLast != null ? 1 : 0)) {
					thisRect.sizeDelta = new Vector2(thisRect.sizeDelta.x, thisRect.sizeDelta.y + tmpBackGO.GetComponent<RectTransform>().sizeDelta.y );
				}
			}
			// Insets the scroll view by topMargin at the top and bottomMargin at the bottom.
			scrollRect.GetComponent<RectTransform>().offsetMax = new Vector2(0, -topMargin);
			scrollRect.GetComponent<RectTransform>().offsetMin = new Vector2(0, bottomMargin);
		}

		// Clouds use the same -1 to cloudsAmount layout in their own root, but the height counts
		// only pieces 0 to cloudsAmount - 2: with cloudsAmount 10 that is 12 clouds and 9 heights.
		cloudRect.sizeDelta = new Vector2(cloudRect.sizeDelta.x, 0);
		// create background clouds
		for(int i = -1; i < cloudsAmount + 1; i++)	{
			GameObject tmpCloudGO;
			tmpCloudGO = GameObject.Instantiate(prefabCloud[Mathf.Abs(i % prefabCloud.Length)]);
			tmpCloudGO.transform.SetParent(cloudsRoot.transform);
			tmpCloudGO.transform.SetSiblingIndex(0);
			tmpCloudGO.name = "Cloud" + Common.int2String0000(i);
			tmpCloudGO.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, i * tmpCloudGO.GetComponent<RectTransform>().sizeDelta.y);
			tmpCloudGO.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

			tmpCloudGO.GetComponent<Image>().material = cloudMaterial;

			if(i > -1 && i < cloudsAmount - 1) {
				cloudRect.sizeDelta = new Vector2(cloudRect.sizeDelta.x, cloudRect.sizeDelta.y + tmpCloudGO.GetComponent<RectTransform>().sizeDelta.y);
			}
		}

		// sorting of level buttons
		packs = new List<NixLevelPackButton>(GetComponentsInChildren<NixLevelPackButton>());
		// Sorting ascending by local y puts the lowest item first; every culling pass depends on
		// this order to walk from bottom to top.
		packs.Sort(delegate(NixLevelPackButton a, NixLevelPackButton b) {
			return (int)Mathf.Sign(a.transform.localPosition.y - b.transform.localPosition.y);
		});
		levels = new List<NixLevelButton>(GetComponentsInChildren<NixLevelButton>());
		levels.Sort(delegate(NixLevelButton a, NixLevelButton b) {
			return (int)Mathf.Sign(a.transform.localPosition.y - b.transform.localPosition.y);
		});
		// Each piece marked the highest unlocked level so far; now that every piece is read, only
		// the map's highest keeps the current mark.
		for(int i = 0; i < levels.Count; i++)
			levels[i].currentMark.SetActive(levels[i].levelIdx == highestUnlockedIdx);

		mapItems = new List<NixLevelMapItem>(GetComponentsInChildren<NixLevelMapItem>());
		mapItems.Sort(delegate(NixLevelMapItem a, NixLevelMapItem b) {
			return (int)Mathf.Sign(a.transform.localPosition.y - b.transform.localPosition.y);
		});

		miniMapItems = new List<NixLevelMapMiniItem>(GetComponentsInChildren<NixLevelMapMiniItem>());
		miniMapItems.Sort(delegate(NixLevelMapMiniItem a, NixLevelMapMiniItem b) {
			// Mini items sit inside a parent, so their height on the map is the parent's y plus
			// their own; sorting and culling both use that sum.
			return (int)Mathf.Sign((a.transform.parent.localPosition.y + a.transform.localPosition.y) - (b.transform.parent.localPosition.y + b.transform.localPosition.y));
		});

		// sorting of cloud buttons
		cloudItems = new List<NixLevelCloudItem>(cloudsRoot.GetComponentsInChildren<NixLevelCloudItem>());
		cloudItems.Sort(delegate(NixLevelCloudItem a, NixLevelCloudItem b) {
			return (int)Mathf.Sign( a.transform.localPosition.y - b.transform.localPosition.y);
		});

		// Adds the listener, moves the view to the bottom, then runs one pass directly so culling
		// and colors are set before any scroll. The direct call does a full pass when ScrollRatio
		// was even before it.
		scrollRect.onValueChanged.AddListener(OnScroll);
		scrollRect.verticalNormalizedPosition = 0;
		OnScroll(new Vector2(0,0));
		OnScrollLevelBackColor();
	}


	private void OnEnable() {}

	private void Start() {}

	/// <summary>
	/// The counter is incremented first, so events 1, 3, 5 and so on do work and 2, 4, 6 are
	/// skipped. The passes read positions from the transforms and scrollRect rather than from the
	/// argument.
	/// </summary>
	private void OnScroll(Vector2 arg0) {
		ScrollRatio++;
		if( (ScrollRatio % 2) == 1) {
			OnScrollLevelButtons(arg0);
			OnScrollLevelPackButons(arg0);
			OnScrollLevelMaps(arg0);
			OnScrollLevelClouds(arg0);
			OnScrollLevelMapItems(arg0);
			OnScrollLevelBackColor();
			OnScrollLevelCloudColor();
		}
	}

	/// <summary>
	/// Maps verticalNormalizedPosition across backColors stops spaced 1/(n-1) apart and needs at
	/// least two colors. With 5 colors at 0.6, pos 2.4 gives index 2, part is 0.25, and 0.6 % 0.25
	/// = 0.1, so t = 0.4 between colors 2 and 3. Below 0 the modulo goes negative and Color.Lerp
	/// clamps t to 0.
	/// </summary>
	private void OnScrollLevelBackColor() {
		if(backgroundMaterial != null) {
			float pos = scrollRect.verticalNormalizedPosition * (float)(backColors.Length - 1);
			// Clamping to Length - 2 keeps colorIdx + 1 inside the array at position 1 and beyond.
			pos = Mathf.Clamp(pos, 0, backColors.Length-2);
			int colorIdx = (int)pos;

			float part = 1f / (backColors.Length - 1);
			// t is the fraction inside the current stop span; at exactly 1 the modulo gives 0, so
			// 1 and overscroll above it force t to 1 to keep the last color.
			float t = ( (scrollRect.verticalNormalizedPosition % part) / part);
			if(scrollRect.verticalNormalizedPosition >= 1) t = 1;

			backgroundMaterial.color = Color.Lerp(backColors[colorIdx], backColors[colorIdx+1] ,t);
		}
	}

	/// <summary>
	/// Same stop blending as OnScrollLevelBackColor, applied to cloudColors and the cloud material.
	/// </summary>
	private void OnScrollLevelCloudColor() {
		if(cloudMaterial != null) {
			float pos = scrollRect.verticalNormalizedPosition * (float)(cloudColors.Length - 1);
			pos = Mathf.Clamp(pos, 0, cloudColors.Length-2);
			int colorIdx = (int)pos;

			float part = 1f / (cloudColors.Length - 1);
			float t = ( (scrollRect.verticalNormalizedPosition % part) / part);
			if(scrollRect.verticalNormalizedPosition >= 1) t = 1;

			cloudMaterial.color = Color.Lerp(cloudColors[colorIdx], cloudColors[colorIdx+1], t);
		}
	}
	// culling and disabling of level buttons
	private void OnScrollLevelButtons(Vector2 arg0) {
		int state = 0;//culling disabled, culling enabled, disabled and culled
		// Walks levels from the lowest y up. State 0 disables items below the bottom bound, and
		// the first item not below it switches to state 1, where i-- re-examines it. State 1
		// enables items under the top bound, and the first item above it switches to state 2,
		// which disables the rest. A single walk works only because the list is sorted by y.
		for(int i = 0; i < levels.Count; i++) {
			switch(state) {
				case 0:
					// With content y -2000 and offset 50 the bottom bound is 2000 - 100 = 1900;
					// with ScreenHeight 1920 the top bound in state 1 is 3970.
					if((levels[i].transform.localPosition.y * scaleFactor) < (-scrollRect.content.transform.localPosition.y - offset*2)) {
						if(levels[i].gameObject.activeSelf) {
							levels[i].gameObject.SetActive(false);
						}
						else {
							// Objects already in the wanted state only get hasChanged cleared.
							levels[i].gameObject.transform.hasChanged = false;
						}
					}
					else {
						// disabled and culled already, going into culling enabled state
						state++;
						i--;
					}
					break;
				case 1:
					if((levels[i].transform.localPosition.y * scaleFactor) < (-scrollRect.content.transform.localPosition.y + ScreenHeight + offset)) {
						if(!levels[i].gameObject.activeSelf) {
							levels[i].gameObject.SetActive(true);
						}
						else {
							levels[i].gameObject.transform.hasChanged = false;
						}
					}
					else {
						// disabled and culled
						state++;
						i--;
					}
					break;
				case 2:
					if(levels[i].gameObject.activeSelf) {
						levels[i].gameObject.SetActive(false);
					}
					else {
						levels[i].gameObject.transform.hasChanged = false;
					}
					break;
			}
		}
	}

	// culling and disabling of level packs
	private void OnScrollLevelPackButons(Vector2 arg0) {
		int state = 0;//culling disabled, culling enabled, disabled and culled
		// Same three-state walk as the level buttons, over the pack buttons.
		for(int i = 0; i < packs.Count; i++) {
			switch(state) {
				case 0:
					if((packs[i].transform.localPosition.y * scaleFactor) < (-scrollRect.content.transform.localPosition.y - offset*2)) {
						if(packs[i].gameObject.activeSelf) {
							packs[i].gameObject.SetActive(false);
						}
						else {
							packs[i].gameObject.transform.hasChanged = false;
						}
					}
					else {
						// disabled and culled already, going into culling enabled state
						state++;
						i--;
					}
					break;
				case 1:
					if((packs[i].transform.localPosition.y * scaleFactor) < (-scrollRect.content.transform.localPosition.y + ScreenHeight + offset)) {
						if(!packs[i].gameObject.activeSelf) {
							packs[i].gameObject.SetActive(true);
						}
						else {
							packs[i].gameObject.transform.hasChanged = false;
						}
					}
					else {
						// disabled and culled
						state++;
						i--;
					}
					break;
				case 2:
					if(packs[i].gameObject.activeSelf) {
						packs[i].gameObject.SetActive(false);
					}
					else {
						packs[i].gameObject.transform.hasChanged = false;
					}
					break;
			}
		}
	}

	// culling and disabling of map pieces
	private void OnScrollLevelMaps(Vector2 arg0) {
		int state = 0;//culling disabled, culling enabled, disabled and culled
		for(int i = 0; i < mapItems.Count; i++) {
			// Marks each piece's Image material dirty on every pass, active or not, so Images
			// rebuild against the shared material whose color the color passes change.
			mapItems[i].gameObject.GetComponent<Image>().SetMaterialDirty();
			switch(state) {
				case 0:
					// Pieces are tested by their bottom y, so this bound also subtracts the piece
					// height. A 1000-high piece at y 1900 stays on at content y -3000, since the
					// bound is 3000 - 1000 - 100 = 1900 and 1900 is not below it.
					if((mapItems[i].transform.localPosition.y * scaleFactor) < (-scrollRect.content.transform.localPosition.y - (mapItems[i].height * scaleFactor) - offset*2)) {
						if(mapItems[i].gameObject.activeSelf) {
							mapItems[i].gameObject.SetActive(false);
						}
						else {
							mapItems[i].gameObject.transform.hasChanged = false;
						}
					}
					else {
						// disabled and culled already, going into culling enabled state
						state++;
						i--;
					}
					break;
				case 1:
					if((mapItems[i].transform.localPosition.y * scaleFactor) < (-scrollRect.content.transform.localPosition.y + ScreenHeight + offset)) {
						if(!mapItems[i].gameObject.activeSelf) {
							mapItems[i].gameObject.SetActive(true);
						}
						else {
							mapItems[i].gameObject.transform.hasChanged = false;
						}
					}
					else {
						// disabled and culled
						state++;
						i--;
					}
					break;
				case 2:
					if(mapItems[i].gameObject.activeSelf) {
						mapItems[i].gameObject.SetActive(false);
					}
					else {
						mapItems[i].gameObject.transform.hasChanged = false;
					}
					break;
			}
		}
	}

	// culling and disabling of clouds pieces
	private void OnScrollLevelClouds(Vector2 arg0) {
		int state = 0;//culling disabled, culling enabled, disabled and culled
		for(int i = 0; i < cloudItems.Count; i++) {
			cloudItems[i].gameObject.GetComponent<Image>().SetMaterialDirty();
			switch(state) {
				case 0:
					// Clouds measure against cloudRect's own local y instead of the scroll
					// content, so their window follows cloudsRoot.
					if((cloudItems[i].transform.localPosition.y * scaleFactor) < (-cloudRect.transform.localPosition.y - (cloudItems[i].height * scaleFactor) - offset*2)) {
						if(cloudItems[i].gameObject.activeSelf) {
							cloudItems[i].gameObject.SetActive(false);
						}
						else {
							cloudItems[i].gameObject.transform.hasChanged = false;
						}
					}
					else {
						// disabled and culled already, going into culling enabled state
						state++;
						i--;
					}
					break;
				case 1:
					if((cloudItems[i].transform.localPosition.y * scaleFactor) < (-cloudRect.transform.localPosition.y + ScreenHeight + offset)) {
						if(!cloudItems[i].gameObject.activeSelf) {
							cloudItems[i].gameObject.SetActive(true);
						}
						else {
							cloudItems[i].gameObject.transform.hasChanged = false;
						}
					}
					else {
						// disabled and culled
						state++;
						i--;
					}
					break;
				case 2:
					if(cloudItems[i].gameObject.activeSelf) {
						cloudItems[i].gameObject.SetActive(false);
					}
					else {
						cloudItems[i].gameObject.transform.hasChanged = false;
					}
					break;
			}
		}
	}

	// culling and disabling of map pieces
	private void OnScrollLevelMapItems(Vector2 arg0) {
		int state = 0;//culling disabled, culling enabled, disabled and culled
		for(int i = 0; i < miniMapItems.Count; i++) {
			switch(state) {
				case 0:
					// The parent's y plus the item's own y gives its height on the map, matching
					// the sort order built in InitMap.
					if(((miniMapItems[i].transform.parent.localPosition.y + miniMapItems[i].transform.localPosition.y) * scaleFactor) < (-scrollRect.content.transform.localPosition.y - offset*2)) {
						if(miniMapItems[i].gameObject.activeSelf) {
							miniMapItems[i].gameObject.SetActive(false);
						}
						else {
							miniMapItems[i].gameObject.transform.hasChanged = false;
						}
					}
					else {
						// disabled and culled already, going into culling enabled state
						state++;
						i--;
					}
					break;
				case 1:
					if(((miniMapItems[i].transform.parent.localPosition.y + miniMapItems[i].transform.localPosition.y) * scaleFactor) < (-scrollRect.content.transform.localPosition.y + ScreenHeight + offset)) {
						if(!miniMapItems[i].gameObject.activeSelf) {
							miniMapItems[i].gameObject.SetActive(true);
						}
						else {
							miniMapItems[i].gameObject.transform.hasChanged = false;
						}
					}
					else {
						// disabled and culled
						state++;
						i--;
					}
					break;
				case 2:
					if(miniMapItems[i].gameObject.activeSelf) {
						miniMapItems[i].gameObject.SetActive(false);
					}
					else {
						miniMapItems[i].gameObject.transform.hasChanged = false;
					}
					break;
			}
		}
	}
}
