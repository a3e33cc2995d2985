using UnityEngine;

public class NixLevelMapCloudV2 : MonoBehaviour 
{
    private RectTransform rt;

	// Use this for initialization
	void Start () 
    {
        this.rt = GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
    
    /// <summary>
    /// Follows the scroll's normalised y position, damping the overscroll beyond 0 or 1 by the
    /// scroll rect's elasticity.
    /// </summary>
    public void moveMe(Vector2 v)
    {
        var v2y = v.y;

        if ( v2y < 0 ) {
            v2y = v2y * NixLevelSelectorManagerV2.Instance.scrollRect.elasticity;
        }
        else if ( v2y > 1 ) {
            // Only the overscroll is damped: v.y 1.2 with elasticity 0.1 gives 1.2 - 0.02 = 1.18.
            v2y = v2y - ((v2y - 1) * NixLevelSelectorManagerV2.Instance.scrollRect.elasticity);
        }
        
        // Moves up by the cloud's own height times the adjusted position.
        this.rt.localPosition = new Vector3(this.rt.localPosition.x, this.rt.sizeDelta.y * -v2y, this.rt.localPosition.z);
    }
}
