/*
 * Same-game subclass of SlotTeleport that adds no members of its own.
 */
using UnityEngine;

public class SameGameSlotTeleport : SlotTeleport {}
