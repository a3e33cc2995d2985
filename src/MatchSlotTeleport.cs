/*
 * Empty subclass of SlotTeleport; every behaviour comes from the base class.
 */
using UnityEngine;

public class MatchSlotTeleport : SlotTeleport
{
}
