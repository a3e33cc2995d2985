/*
 * Registers this instance as ControlAssistant.main once the base Awake has finished.
 */
using UnityEngine;

public class MatchControlAssistant : ControlAssistant
{
    protected override void Awake()
    {
        base.Awake();
        ControlAssistant.main = this;

    }
}
