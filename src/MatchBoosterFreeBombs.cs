/*
 * Empty subclass of BoosterFreeBombs; Unity adds the required BoosterButton component
 * automatically.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

[RequireComponent(typeof(BoosterButton))]
public class MatchBoosterFreeBombs : BoosterFreeBombs
{
}
