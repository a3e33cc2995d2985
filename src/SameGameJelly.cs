/*
 * Same-game subclass of Jelly that adds no members of its own.
 */
using UnityEngine;

public class SameGameJelly : Jelly {}
