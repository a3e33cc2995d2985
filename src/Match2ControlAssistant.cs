/*
 * Registers this ControlAssistant subclass as the static ControlAssistant.main instance after the
 * base Awake setup has run.
 */
using UnityEngine;
using System;
using DG.Tweening;
using SpriteGlow;
using Random = UnityEngine.Random;
using UnityEngine.Assertions;

public class Match2ControlAssistant : ControlAssistant
{
    protected override void Awake()
    {
        base.Awake();
        ControlAssistant.main = this;
    }
}
