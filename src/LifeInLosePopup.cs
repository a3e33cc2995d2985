/*
 * Heart icon in the lose popup whose GEAnim is reset each time it is enabled. HideThisHeartNow is
 * a coroutine that waits 0.3 s, then moves the heart and its children out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LifeInLosePopup : MonoBehaviour {

	public Image BackHeart;
	public Image Heart;
	public GEAnim geAnim;
	
	// Use this for initialization
	void Start () {
	
	}

	void OnEnable()
	{
		Reset();
    }

	public void Reset()
	{
	    // Resets only when the GEAnim component is enabled. With geAnim unassigned, this line
	    // would throw on enable.
	    if (geAnim.enabled)
		{
			geAnim.Reset();
			geAnim.ResetAllChildren();
		}
    }

    public IEnumerator HideThisHeartNow()
    {
        yield return new WaitForSeconds(0.3f);
        geAnim.MoveOut(eGUIMove.SelfAndChildren);
    }
}
