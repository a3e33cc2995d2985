/*
 * Same-game subclass of Slot that adds no members of its own.
 */
using UnityEngine;

public class SameGameSlot : Slot {}
