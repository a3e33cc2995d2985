using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level selectors. "LevelSelector" holds the packs map (NixLevelSelectorManager, whose pack buttons and Facebook
/// popup the code words for the Link engine) in a Link build, else the one-scroll map (NixLevelSelectorManagerV2) with
/// the Easter 2016 play button; "LevelSelectorEaster2016" holds the one-scroll map in the Easter art.
/// Map art (background pieces with level points, clouds, level and pack buttons) is blank placeholders.
/// </summary>
public static partial class Scenes
{
	/// <summary>Level points on a background piece, and levels in a pack of the packs map.</summary>
	const int PiecePoints = 2, PackLevels = 4;
	static readonly Dictionary<string, GameObject> mapPrefabs = new Dictionary<string, GameObject>();

	static void LevelSelector()
	{
		Managers();
		Ui.Camera();
		if (GameHost.options.type == GameTypeManager.GameEngineType.Link) PackSelector();
		else MapSelector("", true);
	}

	static void LevelSelectorEaster2016()
	{
		Managers();
		Ui.Camera();
		MapSelector("Easter", false);
	}

	/// <summary>
	/// NixLevelSelectorManager: it opens World 1's map; the back button shows the packs, one pack button per PackLevels levels.
	/// </summary>
	static void PackSelector()
	{
		ScrollRect scroll; GameObject map, clouds, bar;
		GameObject c = SelectorScreen(out scroll, out map, out clouds, out bar);
		NixLevelMapOptimizer m = map.AddComponent<NixLevelMapOptimizer>();
		m.scrollRect = scroll; m.cloudsRoot = clouds; m.rtRoot = (RectTransform)c.transform;
		m.prefabLevelButton = LevelButtonPrefab();
		CloudsFollow(scroll, clouds);
		NixLevelSelectorManager s = Ui.Obj("LevelSelectorManager", null).AddComponent<NixLevelSelectorManager>();
		s.uiRoot = c; s.levelList = scroll.gameObject; s.scrollRect = scroll; s.map = m; s.mapCloud = clouds;
		s.txtStars = bar.transform.Find("Stars").GetComponent<Text>();
		s.levelsByPack = PackLevels;
		int packs = Mathf.Max(1, (LevelProfile.Count + PackLevels - 1) / PackLevels);
		s.packSetups = new List<NixItemsForManager> { Setup(NixItemsForManager.enumSelectorType.Packs, "", new[] { PacksPiece(packs), MapPrefab("MapBlank", 480, 800, p => p.AddComponent<NixLevelMapItem>()) }, null, 1) };
		s.levelSetups = new List<NixItemsForManager>();
		for (int i = 0; i < packs; i++) s.levelSetups.Add(Setup(NixItemsForManager.enumSelectorType.Levels, "", Pieces(""), null, PackLevels / PiecePoints));
		s.btnHome = HomeButton(bar, () => s.backToHome());
		s.btnBack = Ui.Button("ButtonBack", bar.transform, () => s.backToPacks(), "BACK").gameObject;
		ShopButtons(bar, s.showBuyHeartsPopup, s.showBuyCoinsPopup, s.showShopPopup);
	}

	/// <summary>
	/// NixLevelSelectorManagerV2: the map of every level, built into the scene as the editor builds it; each load refreshes it.
	/// </summary>
	static void MapSelector(string art, bool easterButton)
	{
		ScrollRect scroll; GameObject map, clouds, bar;
		GameObject c = SelectorScreen(out scroll, out map, out clouds, out bar);
		NixLevelMapOptimizerV2 m = map.AddComponent<NixLevelMapOptimizerV2>();
		m.scrollRect = scroll; m.cloudsRoot = clouds; m.rtRoot = (RectTransform)c.transform;
		m.prefabLevelButton = LevelButtonPrefab();
		scroll.onValueChanged.AddListener(clouds.AddComponent<NixLevelMapCloudV2>().moveMe);
		NixLevelSelectorManagerV2 s = Ui.Obj("LevelSelectorManager", null).AddComponent<NixLevelSelectorManagerV2>();
		s.uiRoot = c; s.levelList = scroll.gameObject; s.scrollRect = scroll; s.map = m; s.mapCloud = clouds;
		s.txtStars = bar.transform.Find("Stars").GetComponent<Text>();
		s.prefabsGameObjectToDestroyAtPlay = Ui.Obj("EditorPrefabs", null);
		s.packSetups = new List<NixItemsForManager>();
		int pieces = Mathf.Max(1, (LevelProfile.Count + PiecePoints - 1) / PiecePoints);
		s.levelSetups = new List<NixItemsForManager> { Setup(NixItemsForManager.enumSelectorType.Levels, art, Pieces(art), MapPrefab(art + "MapLast", 480, 400, null), pieces) };
		s.btnHome = HomeButton(bar, () => s.backToHome());
		s.btnBack = Ui.Rect("Back", bar.transform);
		ShopButtons(bar, s.showBuyHeartsPopup, s.showBuyCoinsPopup, s.showShopPopup);
		if (easterButton) Ui.Button("ButtonPlayEaster2016", bar.transform, () => s.HomePlayButtonBlobEaster2016Click(), "EASTER 2016");
		s.buildLevelSelector();
	}

	/// <summary>
	/// The canvas: scroll view with the map content and the clouds over it, the top bar with the stars, and the pages.
	/// </summary>
	static GameObject SelectorScreen(out ScrollRect scroll, out GameObject map, out GameObject clouds, out GameObject bar)
	{
		GameObject c = Ui.Canvas();
		GameObject view = Ui.Rect("ScrollView", c.transform);
		RectTransform vr = (RectTransform)view.transform;
		vr.anchorMin = Vector2.zero; vr.anchorMax = Vector2.one; vr.pivot = new Vector2(0.5f, 0f); vr.sizeDelta = Vector2.zero;
		scroll = view.AddComponent<ScrollRect>();
		scroll.horizontal = false;
		map = Bottom(Ui.Rect("Map", view.transform), 480, 0);
		scroll.content = (RectTransform)map.transform;
		clouds = Bottom(Ui.Rect("Clouds", view.transform), 480, 0);
		bar = Ui.Rect("TopBar", c.transform);
		Ui.Text("Stars", bar.transform);

		GameObject fb = Ui.Panel("FacebookPopup", c.transform);
		Ui.Text("Text", fb.transform, TextManager.translate["res_FB_inviteFriends"]);
		Ui.Button("ButtonFacebookLogin", fb.transform, () => FacebookManager.Instance.LoginClicked(), "LOGIN");
		Ui.Button("ButtonInvite", fb.transform, () => FacebookManager.Instance.inviteClicked(), "INVITE");
		Ui.Button("ButtonClose", fb.transform).gameObject.AddComponent<EscapeButton>();
		Ui.Pages(c, "LevelSelector", "LevelSelector:", "FacebookPopup:FacebookPopup");
		EconomyPages(c, false, "Shop", "BuyLives", "BuyCoins");
		FacebookShop(c.transform);
		return c;
	}

	static GameObject HomeButton(GameObject bar, Action back)
	{
		Button b = Ui.Button("ButtonHome", bar.transform, back, "HOME");
		b.gameObject.AddComponent<EscapeButton>().dontSubmitOnNotDefaultPage = true;
		return b.gameObject;
	}

	static void ShopButtons(GameObject bar, Action lives, Action coins, Action shop)
	{
		Ui.Button("ButtonLives", bar.transform, lives, "LIVES");
		Ui.Button("ButtonCoins", bar.transform, coins, "COINS");
		Ui.Button("ButtonShop", bar.transform, shop, "SHOP");
		EconomyCounters(bar.transform);
	}

	static NixItemsForManager Setup(NixItemsForManager.enumSelectorType type, string art, GameObject[] backs, GameObject last, int pieces)
	{
		return new NixItemsForManager {
			selectorType = type, prefabBackgrounds = backs, prefabBackgroundLast = last, packAmount = pieces, cloudsAmount = 3, topMargin = 150,
			prefabCloud = new[] { MapPrefab(art + "Cloud0", 480, 600, p => p.AddComponent<NixLevelCloudItem>()), MapPrefab(art + "Cloud1", 480, 600, p => p.AddComponent<NixLevelCloudItem>()) },
			backColors = new[] { Color.white, Color.gray, Color.white }, cloudColors = new[] { Color.white, Color.gray },
		};
	}

	/// <summary>
	/// Two background pieces, each with PiecePoints level points and a decoration.
	/// </summary>
	static GameObject[] Pieces(string art)
	{
		GameObject[] pieces = new GameObject[2];
		for (int k = 0; k < 2; k++)
			pieces[k] = MapPrefab(art + "MapPiece" + k, 480, 800, p => {
				NixLevelMapItem item = p.AddComponent<NixLevelMapItem>();
				item.levelPoints = new GameObject[PiecePoints];
				for (int j = 0; j < PiecePoints; j++) {
					item.levelPoints[j] = Bottom(Ui.Rect("Point" + j, p.transform), 10, 10);
					((RectTransform)item.levelPoints[j].transform).anchoredPosition = new Vector2(j % 2 == 0 ? -150 : 150, 800f * (j + 0.5f) / PiecePoints);
				}
				Bottom(Ui.Rect("Deco", p.transform), 50, 50).AddComponent<NixLevelMapMiniItem>();
			});
		return pieces;
	}

	/// <summary>
	/// The packs map's piece: one pack button per pack ("World1", ...), numbered by their order.
	/// </summary>
	static GameObject PacksPiece(int packs)
	{
		return MapPrefab("PacksMap" + packs, 480, 300 * packs + 200, p => {
			for (int i = 0; i < packs; i++) {
				GameObject go = Bottom(Ui.Rect("World" + (i + 1), p.transform), 300, 200);
				((RectTransform)go.transform).anchoredPosition = new Vector2(0, 200 + 300 * i);
				Image back = go.AddComponent<Image>();
				go.AddComponent<Button>();
				NixLevelPackButton b = go.AddComponent<NixLevelPackButton>();
				b.BackButton = back;
				b.BackOn = Art("PackOpen");
				b.BackOff = Art("PackLocked");
				b.textButton = Ui.Text("Text", go.transform);
			}
			p.AddComponent<NixLevelMapItem>();
		});
	}

	/// <summary>
	/// The level button: number, lock, three stars, the current-level mark and the goal icon.
	/// </summary>
	static GameObject LevelButtonPrefab()
	{
		return MapPrefab("LevelButton", 120, 120, p => {
			p.AddComponent<Button>();
			NixLevelButton b = p.AddComponent<NixLevelButton>();
			b.textLevel = Ui.Text("Number", p.transform);
			b.lockIcon = Ui.Text("Lock", p.transform, "locked").gameObject;
			b.stars = new GameObject[3];
			for (int i = 0; i < 3; i++) b.stars[i] = Ui.Text("Star" + (i + 1), p.transform, "*").gameObject;
			b.currentMark = Ui.Text("Current", p.transform, "you are here").gameObject;
			b.targetIcon = Ui.Image("Target", p.transform);
		});
	}

	/// <summary>
	/// A map prefab (an asset made once) of that size with a blank image, set up by build.
	/// </summary>
	static GameObject MapPrefab(string name, float w, float h, Action<GameObject> build)
	{
		GameObject p;
		if (mapPrefabs.TryGetValue(name, out p) && p) return p;
		p = EngineHost.Prefab(name);
		p.AddComponent<RectTransform>();
		Bottom(p, w, h).AddComponent<Image>().sprite = Ui.Blank;
		if (build != null) build(p);
		return mapPrefabs[name] = p;
	}

	/// <summary>
	/// Anchors and pivot at the bottom centre, so the map's y counts up from its bottom.
	/// </summary>
	static GameObject Bottom(GameObject go, float w, float h)
	{
		RectTransform r = (RectTransform)go.transform;
		r.anchorMin = r.anchorMax = r.pivot = new Vector2(0.5f, 0f);
		r.sizeDelta = new Vector2(w, h);
		return go;
	}
}
