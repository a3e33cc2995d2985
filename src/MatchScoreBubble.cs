/*
 * Empty subclass of ScoreBubble; every behaviour comes from the base class.
 */
using UnityEngine;
using DG.Tweening;

public class MatchScoreBubble : ScoreBubble
{
}
