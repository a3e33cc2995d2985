/*
 * Empty subclass of Chip; every behaviour comes from the base class.
 */
using UnityEngine;
using UnityEngine.Assertions;
using DG.Tweening;

public class MatchChip : Chip
{
}
