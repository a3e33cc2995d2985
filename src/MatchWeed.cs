/*
 * Empty subclass of Weed; every behaviour comes from the base class.
 */
using UnityEngine;

public class MatchWeed : Weed
{
}
