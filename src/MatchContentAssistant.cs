/*
 * Sets the static main reference to this instance after the inherited ContentAssistant setup.
 */
using UnityEngine;

public class MatchContentAssistant : ContentAssistant
{
    protected override void Awake()
    {
        base.Awake();
        main = this;
    }
}
