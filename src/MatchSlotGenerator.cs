/*
 * Empty subclass of SlotGenerator; Unity adds the required Slot and SlotForChip components.
 */
using System;
using Random = UnityEngine.Random;
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(Slot))]
[RequireComponent(typeof(SlotForChip))]
public class MatchSlotGenerator : SlotGenerator
{
}
