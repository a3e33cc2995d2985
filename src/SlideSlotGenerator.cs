/*
 * Adds no members to SlotGenerator; Unity requires a Slot and a SlotForChip on the same object.
 */
using UnityEngine;

[RequireComponent(typeof(Slot))]
[RequireComponent(typeof(SlotForChip))]
public class SlideSlotGenerator : SlotGenerator {

}
