/*
 * Block that switches off gravity on its slot and ignores crushing.
 */
using UnityEngine;

public class UnbreakableBlock : BlockInterface {

	public virtual void Initialize(){
		slot.gravity = false;
	}
	
	public override void BlockCrush (){
	}

	public override bool CanBeCrushedByNearSlot (){
		return false;
	}
}
