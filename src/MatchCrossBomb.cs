/*
 * Empty subclass of CrossBomb; Unity adds the required Chip component automatically.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;
using DG.Tweening;

[RequireComponent(typeof(Chip))]
public class MatchCrossBomb : CrossBomb
{
}
