/*
 * Slide-mode subclass of CrossBomb that adds no members of its own.
 */
using UnityEngine;

public class SlideCrossBomb : CrossBomb {}
