/*
 * Registers this instance as the static FieldAssistant.main once the base Awake has finished
 * running.
 */
using UnityEngine;
using System;
using UnityEngine.Assertions;
using Random = UnityEngine.Random;

public class MatchFieldAssistant : FieldAssistant
{      
    protected override void Awake()
    {
        base.Awake();
        FieldAssistant.main = this;
    }
}
