/*
 * Empty subclass of BoosterList; Unity adds the required GridLayoutGroup component automatically.
 */
using UnityEngine;
using System;
using UnityEngine.Assertions;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using DG.Tweening;

[RequireComponent(typeof(GridLayoutGroup))]
public class MatchBoosterList : BoosterList
{
}
