/*
 * Slide-mode subclass of SimpleBomb that adds no members of its own.
 */
using UnityEngine;

public class SlideSimpleBomb : SimpleBomb {}
