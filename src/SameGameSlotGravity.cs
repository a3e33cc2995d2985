/*
 * Same-game SlotGravity subclass; Unity requires Slot and SlotForChip with it.
 */
using UnityEngine;

[RequireComponent( typeof( Slot ) )]
[RequireComponent( typeof( SlotForChip ) )]
public class SameGameSlotGravity : SlotGravity {}
