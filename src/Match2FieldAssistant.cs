/*
 * Registers this FieldAssistant subclass as the static FieldAssistant.main once the base Awake has
 * run, adding nothing else.
 */
using System;
using UnityEngine;
using DG.Tweening;
using SpriteGlow;
using Random = UnityEngine.Random;
using UnityEngine.Assertions;

public class Match2FieldAssistant : FieldAssistant
{      
    protected override void Awake()
    {
        base.Awake();
        FieldAssistant.main = this;
    }
}
