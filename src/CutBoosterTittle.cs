using UnityEngine;
using UnityEngine.UI;

public class CutBoosterTittle : MonoBehaviour {

	public Text title;

	// Use this for initialization
	void Start () {
		// Link games show the match key upper-cased. Other game types keep the text set in the
		// scene.
		if (GameTypeManager.Instance.isLinkGame())
			title.text = TextManager.translate ["res_cutTittleMatch"].ToUpper ();
		else if (GameTypeManager.Instance.isMatchGame())
			title.text = TextManager.translate ["res_cutTittleMatch"];

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
