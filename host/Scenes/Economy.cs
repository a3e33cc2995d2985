using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The economy's parts of the scenes: booster bar and booster pages, the shop, lives and coins pages, the
/// continue offers of "GameOver" and the hearts of "YouLose".
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// The canvas's panel of that name (made with a close button when the scene has none) and its page of the same name.
	/// </summary>
	static Transform EconomyPanel(GameObject canvas, string name, string page)
	{
		Transform p = canvas.transform.Find(name);
		if (p == null) {
			p = Hidden(name, canvas.transform).transform;
			Ui.Button("ButtonClose", p, null, "X").gameObject.AddComponent<EscapeButton>();
		}
		UIServerNix ui = canvas.GetComponent<UIServerNix>();
		if (!ui.pages.Any(x => x.name == page.Split(':')[0])) Ui.AddPages(ui, page);
		return p;
	}

	static Text Counter(string name, Transform parent, BonusManager.enumBonusType item)
	{
		Text t = Ui.Text(name, parent);
		t.gameObject.AddComponent<ItemCounter>().item = item;
		return t;
	}

	/// <summary>
	/// A text inside its own box, for the counters whose parent is shown or hidden.
	/// </summary>
	static Text Boxed(string box, string name, Transform parent)
	{
		return Ui.Text(name, Ui.Image(box, parent).transform);
	}

	/// <summary>
	/// Fills the pages named (of "Shop", "BuyLives", "BuyCoins"), making their panels and pages when the scene has
	/// none, and adds the "DialogMessage" page their messages use when missing. inGame: messages go back to "YouLose".
	/// </summary>
	static void EconomyPages(GameObject canvas, bool inGame, params string[] names)
	{
		if (!canvas.GetComponent<UIServerNix>().pages.Any(x => x.name == "DialogMessage")) {
			DialogMessage(canvas.transform);
			Ui.AddPages(canvas.GetComponent<UIServerNix>(), "DialogMessage:DialogMessagePopup");
		}
		if (names.Contains("Shop")) {
			Transform shop = EconomyPanel(canvas, "Shop", "Shop:Shop");
			ShopGrid(shop);
			Counter("Coins", shop, BonusManager.enumBonusType.Coins);
			Counter("Lives", shop, BonusManager.enumBonusType.Lives);
			foreach (BonusManager.enumBonusType t in new[] { BonusManager.enumBonusType.Cut, BonusManager.enumBonusType.Finger,
				BonusManager.enumBonusType.Switch, BonusManager.enumBonusType.Shake, BonusManager.enumBonusType.Freebombs, BonusManager.enumBonusType.Lives })
				ShopRow(shop, t, ButtonBuyItemShop.enumBuyType.Coins, null);
			ShopRow(shop, BonusManager.enumBonusType.Coins, ButtonBuyItemShop.enumBuyType.Video, "+5");
			ShopRow(shop, BonusManager.enumBonusType.Lives, ButtonBuyItemShop.enumBuyType.Video, "+1");
			ShopRow(shop, BonusManager.enumBonusType.Coins, ButtonBuyItemShop.enumBuyType.InviteFacebook, "+5");
			ShopRow(shop, BonusManager.enumBonusType.Lives, ButtonBuyItemShop.enumBuyType.InviteFacebook, "+1");
		}
		if (names.Contains("BuyLives")) {
			Transform lives = EconomyPanel(canvas, "BuyLives", "BuyLives:BuyLives");
			Counter("Lives", lives, BonusManager.enumBonusType.Lives);
			NextLife(lives);
			Button b = Ui.Button("ButtonBuyLife", lives);
			BuyLiveWithCoinButton buy = b.gameObject.AddComponent<BuyLiveWithCoinButton>();
			buy.text = Ui.Text("Text", b.transform);
			buy.backButtonNormal = Art("Button");
			buy.backButtonReplacement = Art("ButtonOff");
			buy.ingameYouLose = inGame;
			VideoButton(lives, "ButtonVideoLife", BonusManager.enumLastVideoRequestType.Live, inGame);
			InviteButton(lives, "ButtonInviteLife", BonusManager.enumBonusType.Lives);
		}
		if (names.Contains("BuyCoins")) {
			Transform coins = EconomyPanel(canvas, "BuyCoins", "BuyCoins:BuyCoins");
			Counter("Coins", coins, BonusManager.enumBonusType.Coins);
			VideoButton(coins, "ButtonVideoCoins", BonusManager.enumLastVideoRequestType.Coins, inGame);
			InviteButton(coins, "ButtonInviteCoins", BonusManager.enumBonusType.Coins);
		}
	}

	/// <summary>
	/// One shop line (ShopItemForList) named after the item and the way of buying; its ButtonBuyItemShop is "ButtonBuy".
	/// </summary>
	static void ShopRow(Transform shop, BonusManager.enumBonusType item, ButtonBuyItemShop.enumBuyType buy, string label)
	{
		GameObject row = Ui.Rect(item.ToString() + buy, shop);
		Ui.Text("Name", row.transform, item.ToString());
		Counter("Count", row.transform, item);
		Button b = Ui.Button("ButtonBuy", row.transform);
		ButtonBuyItemShop s = b.gameObject.AddComponent<ButtonBuyItemShop>();
		s.CoinImage = Ui.Image("Icon", b.transform);
		s.text = Ui.Text("Text", b.transform);
		s.coinsImage = Art("Coin");
		s.videoImage = Art("Video");
		s.facebookInviteImage = Art("Invite");
		s.backButtonNormal = Art("Button");
		s.backButtonReplacement = Art("ButtonOff");
		ShopItemForList line = row.AddComponent<ShopItemForList>();
		line.bonusType = item;
		line.buyType = buy;
		line.label = label;
		if (buy != ButtonBuyItemShop.enumBuyType.Coins) line.limitCounter = Ui.Text("Limit", row.transform);
	}

	static void VideoButton(Transform parent, string name, BonusManager.enumLastVideoRequestType type, bool inGame)
	{
		Button b = Ui.Button(name, parent);
		WatchVideoButton w = b.gameObject.AddComponent<WatchVideoButton>();
		w.buttonVideoType = type;
		w.text = Ui.Text("Text", b.transform);
		w.backButtonNormal = Art("Button");
		w.backButtonReplacement = Art("ButtonOff");
		w.limitCounter = Ui.Text("Limit", b.transform);
		w.counterNextDay = Boxed("NextDay", "Time", b.transform);
		w.ingameYouLose = inGame;
	}

	static void InviteButton(Transform parent, string name, BonusManager.enumBonusType type)
	{
		Button b = Ui.Button(name, parent);
		InviteFriendsButton i = b.gameObject.AddComponent<InviteFriendsButton>();
		i.buttonInviteType = type;
		i.text = Ui.Text("Text", b.transform);
		i.backButtonNormal = Art("Button");
		i.backButtonReplacement = Art("ButtonOff");
		i.limitCounter = Ui.Text("Limit", b.transform);
		i.counterNextDay = Boxed("NextDay", "Time", b.transform);
	}

	/// <summary>
	/// The countdown to the next life (TimeLeftNextLife) in its box "NextLife".
	/// </summary>
	static void NextLife(Transform parent)
	{
		Boxed("NextLife", "Time", parent).gameObject.AddComponent<TimeLeftNextLife>();
	}

	/// <summary>
	/// The balances on the map's top bar: lives (with the next life's countdown) on its ButtonLives, coins on ButtonCoins.
	/// </summary>
	static void EconomyCounters(Transform bar)
	{
		Counter("Count", bar.Find("ButtonLives"), BonusManager.enumBonusType.Lives);
		NextLife(bar.Find("ButtonLives"));
		Counter("Count", bar.Find("ButtonCoins"), BonusManager.enumBonusType.Coins);
	}

	/// <summary>
	/// The game scene's economy: booster bar (greyed by GameManager in tutorials) and pages, "Shop" and "BuyLives" (reached from the pause and lose popups),
	/// the continue offers of "GameOver", the next life's countdown and the hearts' art on "YouLose".
	/// </summary>
	static void GameEconomy(GameObject canvas)
	{
		EconomyPages(canvas, true, "Shop", "BuyLives");
		GameObject.Find("GameManager").GetComponent<GameManager>().bottomBar = Boosters(canvas, canvas.transform.Find("GameUI"));
		ContinueOffers(canvas.transform.Find("GameOver"));
		canvas.transform.Find("YouLose/Counter").gameObject.AddComponent<TimeLeftNextLife>();
		foreach (LifeInLosePopup l in canvas.GetComponentsInChildren<LifeInLosePopup>(true)) l.Heart.sprite = Art("Heart");
	}

	/// <summary>
	/// The booster bar (MatchBoosterList: one button a booster with its count, shown for the limits in its mask) and
	/// the pages of the boosters that wait for a pick, over the game: "BoosterCut", "BoosterFinger", "BoosterSwitch".
	/// </summary>
	static GameObject Boosters(GameObject canvas, Transform game)
	{
		GameObject list = Ui.Rect("Boosters", game);
		list.AddComponent<GridLayoutGroup>();
		Booster(list.transform, BonusManager.enumBonusType.Cut, "BoosterCut", Limitation.Moves, Limitation.Time);
		Booster(list.transform, BonusManager.enumBonusType.Finger, "BoosterFinger", Limitation.Moves, Limitation.Time);
		Booster(list.transform, BonusManager.enumBonusType.Switch, "BoosterSwitch", Limitation.Moves);
		Booster(list.transform, BonusManager.enumBonusType.Shake, null, Limitation.Moves, Limitation.Time).AddComponent<MatchBoosterShake>();
		Booster(list.transform, BonusManager.enumBonusType.Freebombs, null, Limitation.Moves, Limitation.Time).AddComponent<MatchBoosterFreeBombs>();
		list.AddComponent<MatchBoosterList>();
		Text t = BoosterPage(canvas, "BoosterCut", typeof(MatchBoosterCut));
		t.gameObject.AddComponent<CutBoosterTittle>().title = t;
		t = BoosterPage(canvas, "BoosterFinger", typeof(MatchBoosterFinger));
		t.gameObject.AddComponent<FingerBoosterTittle>().title = t;
		t = BoosterPage(canvas, "BoosterSwitch", typeof(MatchBoosterSwitch));
		t.gameObject.AddComponent<SwitchBoosterTittle>().title = t;
		return list;
	}

	static GameObject Booster(Transform list, BonusManager.enumBonusType item, string page, params Limitation[] mask)
	{
		Button b = Ui.Button("Button" + item, list);
		Counter("Count", b.transform, item);
		MatchBoosterButton m = b.gameObject.AddComponent<MatchBoosterButton>();
		m.itemName = BonusManager.GetBonusStringName(item);
		m.pageName = page;
		m.limitationMask = mask;
		return b.gameObject;
	}

	/// <summary>
	/// A booster's page: the game with the booster's panel (title, close) over it; returns the title.
	/// </summary>
	static Text BoosterPage(GameObject canvas, string name, System.Type booster)
	{
		Transform p = EconomyPanel(canvas, name, name + ":GameUI," + name);
		p.gameObject.AddComponent(booster);
		return Ui.Text("Title", p);
	}

	/// <summary>
	/// The game-over page's offers: more moves (time on a Time level) for coins with the price shown
	/// (BuyWithCoinsButton, GameOver_ExtraMoves), and the video offer that BuyOrWatchVideo shows when its rules allow.
	/// </summary>
	static void ContinueOffers(Transform over)
	{
		bool time = LevelProfile.main != null && LevelProfile.main.limitation == Limitation.Time;
		Counter("Coins", over, BonusManager.enumBonusType.Coins);
		Button coins = Ui.Button("ButtonBuyWithCoins", over);
		coins.gameObject.AddComponent<BuyWithCoinsButton>().bonusToBuy = time ? BonusManager.enumBonusType.MoreTime : BonusManager.enumBonusType.MoreMoves;
		Text price = Ui.Text("Text", coins.transform, "+15 s for " + BonusManager.GetBonusPrice(BonusManager.enumBonusType.MoreTime) + " coins");
		if (!time) price.gameObject.AddComponent<GameOver_ExtraMoves>();
		GameObject offer = Ui.Rect("VideoOffer", over);
		BuyOrWatchVideo v = offer.AddComponent<BuyOrWatchVideo>();
		v.bonusType = time ? BonusManager.enumBonusType.MoreTime : BonusManager.enumBonusType.MoreMoves;
		Button w = Ui.Button("ButtonWatchVideo", offer.transform, null, TextManager.translate["res_watchVideo"] + (time ? " (+15 s)" : " (+5)"));
		w.gameObject.AddComponent<BuyWithWatchVideoButton>().buttonVideoType = time ? BonusManager.enumLastVideoRequestType.MoreTime : BonusManager.enumLastVideoRequestType.MoreMoves;
		v.watchVideoButton = w.gameObject;
		v.buyButton = Ui.Rect("Buy", offer.transform);
		v.notEnoughCoinsButton = Ui.Rect("NotEnoughCoins", offer.transform);
		v.counterUsePerDay = Boxed("UsesLeft", "Count", offer.transform);
		v.contentNoLuck = Ui.Text("NoLuck", offer.transform, "No video this time").gameObject;
		v.icns_plus5 = new[] { Ui.Image("Plus5", offer.transform).gameObject };
	}
}
