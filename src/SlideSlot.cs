/*
 * A Slot subtype with no added members, so it behaves exactly as Slot does.
 */
using UnityEngine;

public class SlideSlot : Slot {
}
