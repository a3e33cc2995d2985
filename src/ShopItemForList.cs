using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One line of the shop: an item and the way it is bought, set up on its ButtonBuyItemShop child;
/// limitCounter shows the uses left today.
/// </summary>
public class ShopItemForList : MonoBehaviour {
	private static List<ShopItemForList> all = new List<ShopItemForList>();

	public BonusManager.enumBonusType bonusType = BonusManager.enumBonusType.Coins;
	public ButtonBuyItemShop.enumBuyType buyType = ButtonBuyItemShop.enumBuyType.Coins;
	/// <summary>Button label; for a coin purchase the price is shown instead.</summary>
	public string label;
	public Text limitCounter;

	void OnEnable() {
		all.Add(this);
		Refresh();
	}

	void OnDisable() {
		all.Remove(this);
	}

	public void Refresh() {
		string text = buyType == ButtonBuyItemShop.enumBuyType.Coins ? BonusManager.GetBonusPrice(bonusType).ToString() : label;
		GetComponentInChildren<ButtonBuyItemShop>().setMe(buyType, bonusType, text, false);
	}

	public static void RefreshAll() {
		foreach (ShopItemForList s in all.ToArray()) s.Refresh();
	}
}
