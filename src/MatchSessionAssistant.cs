/*
 * SessionAssistant subclass whose Awake only runs the base setup and assigns no static reference.
 */
using UnityEngine;

public class MatchSessionAssistant : SessionAssistant
{
    protected override void Awake()
    {
        base.Awake();
    }
}
