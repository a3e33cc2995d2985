/*
 * Empty subclass of ParticleEffect; every behaviour comes from the base class.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;
using DG.Tweening;

public class MatchParticleEffect : ParticleEffect
{
}
