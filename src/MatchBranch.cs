/*
 * Empty subclass of Branch; every behaviour comes from the base class.
 */
using UnityEngine;

public class MatchBranch : Branch
{
}
