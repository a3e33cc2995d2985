/*
 * Registers each scene name with its builder and holds the builders for the launch, menu and
 * loading scenes. Every builder starts with Managers, which creates the persistent manager root
 * once per run and returns at once on later scenes. Whichever scene loads first therefore supplies
 * GameTypeManager, the prefs component for the engine type, and the plug-in, Facebook and audio
 * managers. The menu builder lays out its panels and page table before MenuPages and MenuServices,
 * which find those panels by name and add to them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes the game loads, set up in code with the components, objects, prefabs and inspector values their jobs use.
/// Build index: 0 launch, 1 "Menu" (after the intro), 2 "LevelSelector" (the main game), then the others.
/// </summary>
public static partial class Scenes
{
	public static void Register()
	{
		// Each builder is found under the name given here; Main2 and Main2Easter2016 both call
		// Game and differ only in its flag.
		EngineHost.RegisterScene("Launch", Launch);
		EngineHost.RegisterScene("Menu", Menu);
		EngineHost.RegisterScene("LevelSelector", LevelSelector);
		EngineHost.RegisterScene("Loading", Loading);
		EngineHost.RegisterScene("Main2", Main2);
		EngineHost.RegisterScene("LevelSelectorEaster2016", LevelSelectorEaster2016);
		EngineHost.RegisterScene("Main2Easter2016", Main2Easter2016);
	}

	/// <summary>
	/// The managers kept across scenes (DontDestroyForManagersRoot), made by the first scene that loads.
	/// </summary>
	static void Managers()
	{
		// Returns when DontDestroyForManagersRoot.main is already set, so the root and its
		// managers are made once, not again for each scene.
		if (DontDestroyForManagersRoot.main != null) return;
		GameObject root = Ui.Obj("Managers", null);
		root.AddComponent<DontDestroyForManagersRoot>();
		GameTypeManager g = Ui.Obj("GameTypeManager", root.transform).AddComponent<GameTypeManager>();
		// The engine type and skin come from the host options. The type set here picks the prefs
		// component below and, through GameTypeManager, the game scene's assistants and prefabs.
		g._type = GameHost.options.type;
		g._skintype = GameHost.options.skin;
		Ui.Obj("GlobalManager", root.transform).AddComponent<GlobalManager>();
		PluginSettings(Ui.Obj("Plugin", root.transform).AddComponent<PluginScript>());
		GameObject data = Ui.Obj("Data", root.transform);
		// One prefs component per engine type: Link uses FruityPrefs, Slide uses SlidePrefs, Same
		// uses SamePrefs, and any other type uses BlobPrefs.
		switch (g._type) {
		case GameTypeManager.GameEngineType.Link: data.AddComponent<FruityPrefs>(); break;
		case GameTypeManager.GameEngineType.Slide: data.AddComponent<SlidePrefs>(); break;
		case GameTypeManager.GameEngineType.Same: data.AddComponent<SamePrefs>(); break;
		default: data.AddComponent<BlobPrefs>(); break;
		}
		data.AddComponent<BonusManager>();
		QuestsAndGroups(root.transform);
		FacebookManager fb = Ui.Obj("Facebook", root.transform).AddComponent<FacebookManager>();
		PlayerPreference.InitFields(fb);
		// The friend prefab is a bare RectTransform with an "Image" child showing the "Friend"
		// art.
		fb.friendPrefab = FriendPrefab();
		Ui.Obj("Audio", root.transform).AddComponent<MatchAudioAssistant>();
	}

	static GameObject FriendPrefab()
	{
		GameObject f = EngineHost.Prefab("Friend");
		f.AddComponent<RectTransform>();
		Ui.Image("Image", f.transform).sprite = Art("Friend");
		return f;
	}

	/// <summary>
	/// The launch scene: MagmaLoading fades its logo and loads build index 1 or 2 on top of itself.
	/// </summary>
	static void Launch()
	{
		Managers();
		Ui.Camera();
		GameObject c = Ui.Canvas("LaunchCanvas");
		MagmaLoading m = c.AddComponent<MagmaLoading>();
		// The back is a RawImage on its own rect; the logo is an Image showing the "Logo" art.
		m.back = Ui.Rect("Back", c.transform).AddComponent<RawImage>();
		m.mainLogo = Ui.Image("Logo", c.transform);
		m.mainLogo.sprite = Art("Logo");
	}

	/// <summary>
	/// The home menu: play, settings, quit and the bottom bar.
	/// </summary>
	static void Menu()
	{
		Managers();
		Ui.Camera();
		GameObject c = Ui.Canvas();
		GameObject home = Ui.Panel("Home", c.transform);
		// HomeManager sits on the canvas, not on the Home panel; its Facebook login and logout
		// fields are filled from the settings buttons below.
		HomeManager hm = c.AddComponent<HomeManager>();
		GameObject mid = Ui.Rect("Panel (Middle Center)", home.transform);
		Ui.Button("ButtonHomePlay", mid.transform, () => HomeManager.Instance.PlayButtonClick(), "PLAY");
		Ui.Button("ButtonMoreGame", mid.transform, () => PluginScript.Instance.showMoreGames());
		GameObject bottom = Ui.Rect("Panel (Bottom Center)", home.transform);
		Ui.Button("ButtonnewsLetter", bottom.transform, () => PluginScript.Instance.showWeb("Newsletter", PluginScript.Instance.newsletterURl));
		Ui.Button("ButtonFacebook", bottom.transform, () => PluginScript.Instance.showMagmaFacebook());
		// The share text is the "res_share" translation with "%1s" replaced by the "app_name"
		// translation, and "app_name" also fills both title arguments.
		Ui.Button("ButtonShare", bottom.transform, () => PluginScript.Instance.share(TextManager.translate["res_share"].Replace("%1s", TextManager.translate["app_name"]), TextManager.translate["app_name"], TextManager.translate["app_name"], PluginScript.Instance.packageName));
		Ui.Button("ButtonSettings", bottom.transform, () => UIServerNix.main.ShowPage("Settings"));
		Ui.Button("ButtonGameServices", bottom.transform, () => UIServerNix.main.ShowPage("GameServices"));
		// Asks for the "Quit" page. Its EscapeButton gets dontSubmitOnNotDefaultPage here, and
		// MenuPages later calls myPopup("Home") on it.
		Ui.Button("ButtonQuit", home.transform, () => UIServerNix.main.ShowPage("Quit")).gameObject.AddComponent<EscapeButton>().dontSubmitOnNotDefaultPage = true;

		GameObject settings = Ui.Panel("Settings", c.transform);
		// These two buttons get their on and off art later in SoundButtons, which finds them by
		// name under Settings instead of making new ones.
		Ui.Button("ButtonMusic", settings.transform, null, "MUSIC").gameObject.AddComponent<MusicButton>();
		Ui.Button("ButtonSound", settings.transform, null, "SOUND").gameObject.AddComponent<SoundButton>();
		hm.facebookLogin = Ui.Button("ButtonFacebookLogin", settings.transform, () => FacebookManager.Instance.LoginClicked(), "LOGIN").gameObject;
		hm.facebookLogout = Ui.Button("ButtonFacebookLogout", settings.transform, () => FacebookManager.Instance.LoginClicked(), "LOGOUT").gameObject;
		Ui.Button("ButtonBack", settings.transform).gameObject.AddComponent<EscapeButton>();

		GameObject services = Ui.Panel("GameServicesPopup", c.transform);
		Ui.Button("ButtonAchievements", services.transform, () => PluginScript.Instance.showAchievements());
		Ui.Button("ButtonLeaderboards", services.transform, () => PluginScript.Instance.showLeaderboards());
		Ui.Button("ButtonBack", services.transform).gameObject.AddComponent<EscapeButton>();

		GameObject quit = Ui.Panel("QuitPopup", c.transform);
		Ui.Text("Text", quit.transform, "QUIT?");
		Ui.Button("ButtonYes", quit.transform, () => Application.Quit());
		Ui.Button("ButtonNo", quit.transform).gameObject.AddComponent<EscapeButton>();
		Ui.Button("ButtonOtherGames", quit.transform, () => PluginScript.Instance.showOtherGames());

		// Must come before MenuPages and MenuServices, which find "Settings", "Home" and its
		// panels by path and add pages through the canvas's UIServerNix.
		Ui.Pages(c, "Home", "Home:Home", "Settings:Settings", "GameServices:GameServicesPopup", "Quit:QuitPopup");
		MenuPages(c);
		MenuServices(c);
	}

	/// <summary>
	/// The loading scene: one random tutorial image while LoadingManager opens the scene asked for.
	/// </summary>
	static void Loading()
	{
		Managers();
		Ui.Camera();
		GameObject c = Ui.Canvas();
		LoadingManager lm = c.AddComponent<LoadingManager>();
		// The slider is a Slider added to a plain rect and handed to LoadingManager.
		lm.uiSlider = Ui.Rect("Slider", c.transform).AddComponent<Slider>();
		GameObject tuto = Ui.Rect("Tuto", c.transform);
		tuto.AddComponent<Image>();
		TutoPopupManager t = tuto.AddComponent<TutoPopupManager>();
		// TutoImages puts three hidden tutorial images under the "Tuto" object and gives the
		// manager an empty removal list.
		TutoImages(t);
		lm.tutoPopupManager = t;
	}
}
