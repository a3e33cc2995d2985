using UnityEngine;
using UnityEngine.UI;

public class NixShopGridWidthFitter : MonoBehaviour 
{
    void OnEnable()
    {
        RectTransform myTf = GetComponent<RectTransform>();
        GridLayoutGroup myGr = GetComponent<GridLayoutGroup>();

        // Each cell takes the whole width of the grid; the height is fixed at 72.
        myGr.cellSize = new Vector2(myTf.rect.width, 72);
    }

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

}
