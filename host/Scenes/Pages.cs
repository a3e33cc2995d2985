using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The page popups and small scene pieces that several scenes hold: dialog message, tutorial pages, pause, backgrounds.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// Named placeholder art (the screen prints the name of what an Image shows).
	/// </summary>
	static Sprite Art(string name)
	{
		Sprite s = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
		s.name = name;
		return s;
	}

	/// <summary>
	/// A page panel that the scene holds switched off until its page shows.
	/// </summary>
	static GameObject Hidden(string name, Transform canvas)
	{
		GameObject p = Ui.Panel(name, canvas);
		p.SetActive(false);
		return p;
	}

	/// <summary>
	/// The "DialogMessagePopup" panel: GlobalManager's message and an OK back button that closes by itself.
	/// </summary>
	public static GameObject DialogMessage(Transform canvas)
	{
		GameObject p = Hidden("DialogMessagePopup", canvas);
		p.AddComponent<DialogMessagePopup>().text = Ui.Text("Text", p.transform);
		EscapeButton e = Ui.Button("ButtonOk", p.transform, null, "OK").gameObject.AddComponent<EscapeButton>();
		e.timeOut = true;
		e.timeoutInSec = 5f;
		return p;
	}

	/// <summary>
	/// The "TutorialPopup" panel: three tutorial images with previous, next and end.
	/// </summary>
	public static GameObject TutorialPopup(Transform canvas)
	{
		GameObject p = Hidden("TutorialPopup", canvas);
		p.AddComponent<AutoBreakPrefabConnection>();
		TutoPopupManager t = p.AddComponent<TutoPopupManager>();
		t.textDescription = Ui.Text("Message", p.transform);
		TutorialPopup tp = p.AddComponent<TutorialPopup>();
		tp.message = t.textDescription;
		tp.SetText("Match three of a kind");
		TutoImages(t);
		t.previousButton = TutoButton("ButtonPrevious", p.transform, TutoButtonPopupManager.enumButtonType.back);
		t.nextButton = TutoButton("ButtonNext", p.transform, TutoButtonPopupManager.enumButtonType.forward);
		t.endButton = TutoButton("ButtonEnd", p.transform, TutoButtonPopupManager.enumButtonType.end);
		t.endButton.GetComponent<Button>().onClick.AddListener(() => TutoPopupManager.Instance.EndTuto());
		return p;
	}

	/// <summary>
	/// The three tutorial images under the TutoPopupManager, which shows one at a time.
	/// </summary>
	static void TutoImages(TutoPopupManager t)
	{
		t.tutoImgs = new List<Image>();
		for (int i = 0; i < 3; i++) {
			Image im = Ui.Image("Tuto" + i, t.transform);
			im.sprite = Art("Tuto" + (i + 1));
			im.gameObject.SetActive(false);
			t.tutoImgs.Add(im);
		}
		t.itemToRemoveInLoadingMode = new List<GameObject>();
	}

	static GameObject TutoButton(string name, Transform parent, TutoButtonPopupManager.enumButtonType type)
	{
		Button b = Ui.Button(name, parent, null, type.ToString().ToUpper());
		TutoButtonPopupManager m = b.gameObject.AddComponent<TutoButtonPopupManager>();
		m.buttonType = type;
		b.onClick.AddListener(m.DisplayOrNot);
		return b.gameObject;
	}

	/// <summary>
	/// The "PausePopup" panel (page "Pause") over the game: resume, music and sound. The game's own
	/// panel gets the GamePauseObject, so play pauses while no page shows it.
	/// </summary>
	public static GameObject PausePopup(Transform canvas, GameObject gameUi)
	{
		gameUi.AddComponent<GamePauseObject>();
		GameObject p = Hidden("PausePopup", canvas);
		Ui.Text("Text", p.transform, "PAUSE");
		Ui.Button("ButtonResume", p.transform, null, "RESUME").gameObject.AddComponent<EscapeButton>();
		SoundButtons(p.transform);
		return p;
	}

	/// <summary>
	/// The music and sound mute buttons with their on and off art.
	/// </summary>
	static void SoundButtons(Transform parent)
	{
		Transform music = parent.Find("ButtonMusic") ?? Ui.Button("ButtonMusic", parent, null, "MUSIC").transform;
		MusicButton m = Ui.Add<MusicButton>(music.gameObject);
		m.musicOnImage = Art("MusicOn");
		m.musicOffImage = Art("MusicOff");
		Transform sound = parent.Find("ButtonSound") ?? Ui.Button("ButtonSound", parent, null, "SOUND").transform;
		SoundButton s = Ui.Add<SoundButton>(sound.gameObject);
		s.soundOnImage = Art("SoundOn");
		s.soundOffImage = Art("SoundOff");
	}

	/// <summary>
	/// The scene's background (BackgroundManager, by weather) and its scenery (BackgroundManagerBis, by index).
	/// </summary>
	public static void Backgrounds(Transform canvas)
	{
		Image bg = Ui.Image("Background", canvas);
		bg.transform.SetSiblingIndex(0);
		BackgroundManager m = bg.gameObject.AddComponent<BackgroundManager>();
		m.BGDay = bg.sprite = Art("BGDay");
		m.BGNoon = Art("BGNoon");
		m.BGRain = Art("BGRain");
		m.BGSnow = Art("BGSnow");
		Image scenery = Ui.Image("Scenery", bg.transform);
		BackgroundManagerBis b = scenery.gameObject.AddComponent<BackgroundManagerBis>();
		b.BGs = new[] { Art("Scenery1"), Art("Scenery2"), Art("Scenery3") };
		scenery.sprite = b.BGs[0];
	}

	/// <summary>
	/// A sprite with its particle effect drawn in the sprite's sorting layer and order.
	/// </summary>
	static GameObject Sparkles(int order)
	{
		GameObject go = Ui.Obj("Sparkles", null);
		go.AddComponent<SetParticleRenderLayerScript>();
		SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
		sr.sortingLayerName = "Effects";
		sr.sortingOrder = order;
		return go;
	}

	/// <summary>
	/// The clouds over a map scroll in their own view that follows the map's scroll at their own rate (ScrollRectLinker).
	/// </summary>
	static void CloudsFollow(ScrollRect map, GameObject clouds)
	{
		RectTransform view = (RectTransform)Ui.Rect("CloudsView", clouds.transform.parent).transform;
		view.SetSiblingIndex(clouds.transform.GetSiblingIndex());
		view.anchorMin = Vector2.zero; view.anchorMax = Vector2.one; view.sizeDelta = Vector2.zero;
		clouds.transform.SetParent(view, false);
		ScrollRectLinker l = view.gameObject.AddComponent<ScrollRectLinker>();
		ScrollRect s = view.GetComponent<ScrollRect>();
		s.horizontal = false;
		s.content = (RectTransform)clouds.transform;
		typeof(ScrollRectLinker).GetField("controllingScrollRect", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(l, map);
	}

	/// <summary>
	/// The shop's list: one column of rows as wide as the list (NixShopGridWidthFitter).
	/// </summary>
	static void ShopGrid(Transform shop)
	{
		GridLayoutGroup g = shop.gameObject.AddComponent<GridLayoutGroup>();
		g.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
		g.constraintCount = 1;
		shop.gameObject.AddComponent<NixShopGridWidthFitter>();
	}

	/// <summary>
	/// The home menu's own pages and pieces: backgrounds, dialog message, tutorial pages, mute art.
	/// </summary>
	static void MenuPages(GameObject c)
	{
		Backgrounds(c.transform);
		Sparkles(5);
		Image guide = Ui.Image("EditorGuide", c.transform);
		guide.sprite = Art("Guide");
		guide.gameObject.AddComponent<AutoDestructAtPlay>();
		DialogMessage(c.transform);
		TutorialPopup(c.transform);
		Transform settings = c.transform.Find("Settings");
		SoundButtons(settings);
		Ui.Button("ButtonHowToPlay", settings, () => UIServerNix.main.ShowPage("TutorialPopup", "Settings"), "HOW TO PLAY");
		c.transform.Find("Home/ButtonQuit").GetComponent<EscapeButton>().myPopup("Home");
		Ui.AddPages(c.GetComponent<UIServerNix>(), "DialogMessage:DialogMessagePopup,?Home", "TutorialPopup:TutorialPopup");
	}
}
