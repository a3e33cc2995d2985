/*
 * Fills its own Text once in Awake with the localized extra-move offer, putting extraMoveCoins in
 * place of "%1s".
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOver_ExtraMoves : MonoBehaviour {

	private Text lbl;

	void Awake () {
		lbl = GetComponent<Text>();
		lbl.text = TextManager.translate["res_extraMoveNow"].Replace("%1s", GlobalManager.Instance.extraMoveCoins.ToString());
	}
}
