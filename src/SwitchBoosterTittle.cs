using UnityEngine;
using UnityEngine.UI;

public class SwitchBoosterTittle : MonoBehaviour {

	public Text title;

	// Use this for initialization
	void Start () {

		// Link and match games read different keys, and only link titles are upper-cased. Other
		// types keep the scene text.
		if (GameTypeManager.Instance.isLinkGame())
			title.text = TextManager.translate ["res_switchTittleLink"].ToUpper ();
		else if (GameTypeManager.Instance.isMatchGame())
			title.text = TextManager.translate ["res_SwitchTittleMatch"];
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
