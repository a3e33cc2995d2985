/*
 * Same-game subclass of Weed that adds no members of its own.
 */
using UnityEngine;

public class SameGameWeed : Weed {}
