/*
 * Slide-mode subclass of ColorBomb that adds no members of its own.
 */
using UnityEngine;

public class SlideColorBomb : ColorBomb {}
