/*
 * Slide-mode subclass of SimpleChip that adds no members of its own.
 */
using UnityEngine;

public class SlideSimpleChip : SimpleChip {}
