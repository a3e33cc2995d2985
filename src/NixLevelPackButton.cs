/*
 * Runs one pack button: setPack labels it with the translated res_world text and its 1-based
 * number and picks the on or off sprite. OnClick opens the pack through the selector manager
 * unless it is locked.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class NixLevelPackButton : MonoBehaviour {

	public Text textButton;
	public Image BackButton;
	public Sprite BackOn;
	public Sprite BackOff;
	public int packIdx;
	public bool isLocked;

	public void ShowItIfItCurrentLevel()
	{
	
		Debug.LogWarning("TODO ShowItIfItCurrentLevel");

		if (isLocked) return;



			ScrollRect scrollRect = GetComponentInParent<ScrollRect>();


			RectTransform content = scrollRect.content;
			Vector3 pos = content.transform.position;
			// Shifts the content so this button's world y lands at half the screen height, then
			// gives a small upward velocity.
			pos.y += (Screen.height/2) - this.transform.position.y;

			content.transform.position = pos;
			scrollRect.velocity = Vector2.up * 10;

	}

	public void setPack(int PackIdx, bool unlocked)
	{
		if( GameTypeManager.Instance.isLinkGame() )
			textButton.text = (TextManager.translate["res_world"] + "\n" + (PackIdx + 1).ToString()).ToUpper();
		else
			textButton.text = TextManager.translate["res_world"] + "\n" + (PackIdx + 1).ToString();

		packIdx = PackIdx;
		isLocked = !unlocked;

		if (isLocked) BackButton.sprite = BackOff;
		else BackButton.sprite = BackOn;
	}

	public void OnClick(){
		if (isLocked) {
			Debug.LogWarning("LOCKED pack idx : "+ packIdx);
		} else {
			Debug.Log("Load pack idx : " + packIdx);
			NixLevelSelectorManager.Instance.showLevelPack(NixLevelSelectorManager.Instance.levelSetups[packIdx], packIdx);
		}
	}

	public int GetNumber()
	{
		// 1-based position among its siblings.
		return transform.GetSiblingIndex () + 1;
	}



}
