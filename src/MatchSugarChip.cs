/*
 * Empty subclass of SugarChip; every behaviour comes from the base class.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Assertions;

public class MatchSugarChip : SugarChip
{
}
