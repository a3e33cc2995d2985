using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the balance of one item from BonusManager in the Text beside it.
/// </summary>
public class ItemCounter : MonoBehaviour {
	private static List<ItemCounter> all = new List<ItemCounter>();

	public BonusManager.enumBonusType item = BonusManager.enumBonusType.Coins;

	void OnEnable() {
		all.Add(this);
		Refresh();
	}

	void OnDisable() {
		all.Remove(this);
	}

	public void Refresh() {
		GetComponent<Text>().text = BonusManager.GetItemBalance(BonusManager.GetBonusStringName(item)).ToString();
	}

	public static void RefreshAll() {
		foreach (ItemCounter c in all.ToArray()) c.Refresh();
	}
}
