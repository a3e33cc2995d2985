/*
 * Slide-mode subclass of SugarChip that adds no members of its own.
 */
using UnityEngine;

public class SlideSugarChip : SugarChip {}
