using UnityEngine;
using UnityEngine.UI;

public class FingerBoosterTittle : MonoBehaviour {


	public Text title;

	// Use this for initialization
	void Start () {
		// Link games show the match key upper-cased. Any other game type leaves the scene text
		// untouched.
		if (GameTypeManager.Instance.isLinkGame())
			title.text = TextManager.translate ["res_fingerTittleMatch"].ToUpper ();
		else if (GameTypeManager.Instance.isMatchGame())
			title.text = TextManager.translate ["res_fingerTittleMatch"];
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
