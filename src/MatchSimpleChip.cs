/*
 * Empty subclass of SimpleChip; Unity adds the required Chip component automatically.
 */
using UnityEngine;
using UnityEngine.Assertions;
using DG.Tweening;

[RequireComponent(typeof(Chip))]
public class MatchSimpleChip : SimpleChip
{
}
