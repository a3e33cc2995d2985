/*
 * Empty subclass of BoosterShake; every behaviour comes from the base class.
 */
using UnityEngine;
using UnityEngine.Assertions;
using DG.Tweening;

public class MatchBoosterShake : BoosterShake
{
}
