/*
 * Empty subclass of BoosterSwitch; every behaviour comes from the base class.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Assertions;

public class MatchBoosterSwitch : BoosterSwitch
{
}
