/*
 * Empty subclass of SlotForChip; Unity adds the required Slot component automatically.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Assertions;
using Random = UnityEngine.Random;
using UnityEngine.UI;

[RequireComponent(typeof(Slot))]
public class MatchSlotForChip : SlotForChip
{
}
