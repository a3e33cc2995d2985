/*
 * Adds no members to SlotGravity; Unity requires a Slot and a SlotForChip on the same object.
 */
using UnityEngine;

[RequireComponent(typeof(Slot))]
[RequireComponent(typeof(SlotForChip))]
public class SlideSlotGravity : SlotGravity {

}
