/*
 * Same-game SlotForChip subclass; Unity requires a Slot on its object.
 */
using UnityEngine;

[RequireComponent( typeof( Slot ) )]
public class SameGameSlotForChip : SlotForChip {}
