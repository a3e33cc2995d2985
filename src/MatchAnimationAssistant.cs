/*
 * Sets the static main reference to this instance after the inherited AnimationAssistant setup.
 */
using UnityEngine;

public class MatchAnimationAssistant : AnimationAssistant
{
    protected override void Awake()
    {
        base.Awake();
        main = this;
    }
}
