/*
 * A SlotTeleport subtype with no added members, so it behaves exactly as SlotTeleport does.
 */
using UnityEngine;

public class SlideSlotTeleport : SlotTeleport
{
	
}
