/*
 * Same-game subclass of Branch that adds no members of its own.
 */
using UnityEngine;

public class SameGameBranch : Branch {} 
