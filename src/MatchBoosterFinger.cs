/*
 * Empty subclass of BoosterFinger; every behaviour comes from the base class.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class MatchBoosterFinger : BoosterFinger
{
}
