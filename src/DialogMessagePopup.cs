using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the text left in GlobalManager.Instance.DialogMessagePopupText by whoever opened the
/// "DialogMessage" page.
/// </summary>
public class DialogMessagePopup : MonoBehaviour {

	public Text text;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnEnable()
	{
		if (text != null)
		{
			text.text = GlobalManager.Instance.DialogMessagePopupText;
		}

		// Cleared after reading, so a later popup opened without new text does not show a stale
		// message.
		GlobalManager.Instance.DialogMessagePopupText = string.Empty;
	}

	public void ClosePopup()
	{
		Debug.LogError("NE PLUS UTILISER ! A MODIFIER !!!!");
	}
}
