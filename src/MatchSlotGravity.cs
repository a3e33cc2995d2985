/*
 * Empty subclass of SlotGravity; Unity adds the required Slot and SlotForChip components
 * automatically.
 */
using UnityEngine;
using System;
using UnityEngine.Assertions;
using DG.Tweening;
using Random = UnityEngine.Random;

[RequireComponent(typeof(Slot))]
[RequireComponent(typeof(SlotForChip))]
public class MatchSlotGravity : SlotGravity
{
}
