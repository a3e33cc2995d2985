/*
 * Slide-mode chip that eases back to 0.7 scale whenever no bounce is playing, and adds each
 * destroyed chip to the collected-fruit count.
 */
using UnityEngine;

public class SlideChip : Chip {

	Vector3 normalScale = new Vector3( 0.7f, 0.7f, 1.0f );

	protected override void Update()
	{
		base.Update();
		if ( !isBounceAnimPlaying() ) {
			transform.localScale = Vector3.MoveTowards( transform.localScale, normalScale, Time.deltaTime * 4.0f );
		}
	}

	public override void DestroyChip ()
	{
		base.DestroyChip ();
		if(Prefs.Instance)Prefs.Instance.fruitCollected.val++;
	}
}
