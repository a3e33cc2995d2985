/*
 * Same-game subclass of Wall that adds no members of its own.
 */
using UnityEngine;


public class SameGameWall : Wall { }
