/*
 * Empty subclass of Slot; every behaviour comes from the base class.
 */
using UnityEngine;
using DG.Tweening;

public class MatchSlot : Slot
{
}
