/*
 * Slide-mode subclass of StoneChip that adds no members of its own.
 */
using UnityEngine;

public class SlideStoneChip : StoneChip {}
