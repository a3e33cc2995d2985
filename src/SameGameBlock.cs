/*
 * Same-game subclass of Block that adds no members of its own.
 */
using UnityEngine;

public class SameGameBlock : Block {}
