/*
 * Adds no members to SlotForChip; RequireComponent makes Unity attach a Slot as well.
 */
using UnityEngine;

[RequireComponent(typeof(Slot))]
public class SlideSlotForChip : SlotForChip {

}
