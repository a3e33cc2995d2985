/*
 * Empty subclass of Wall; every behaviour comes from the base class.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class MatchWall : Wall
{
}
