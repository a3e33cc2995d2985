/*
 * Empty subclass of Block; every behaviour comes from the base class.
 */
using UnityEngine;
using DG.Tweening;

public class MatchBlock : Block
{
}
