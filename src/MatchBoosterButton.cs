/*
 * Empty subclass of BoosterButton; Unity adds the required Button component automatically.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using DG.Tweening;

[RequireComponent(typeof(Button))]
public class MatchBoosterButton : BoosterButton
{
}
