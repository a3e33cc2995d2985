/*
 * Empty subclass of BoosterCut; every behaviour comes from the base class.
 */
using UnityEngine;
using System;
using UnityEngine.Assertions;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using DG.Tweening;

public class MatchBoosterCut : BoosterCut
{
}
