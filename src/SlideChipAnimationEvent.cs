/*
 * Slide-mode subclass of ChipAnimationEvent that adds no members of its own.
 */
using UnityEngine;

public class SlideChipAnimationEvent : ChipAnimationEvent {	
}
