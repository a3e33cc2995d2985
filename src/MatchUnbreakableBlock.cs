/*
 * Empty subclass of UnbreakableBlock; every behaviour comes from the base class.
 */
using UnityEngine;
using DG.Tweening;

public class MatchUnbreakableBlock : UnbreakableBlock
{
}
