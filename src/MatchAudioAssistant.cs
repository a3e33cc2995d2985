/*
 * Keeps one audio assistant alive: a later duplicate destroys itself, and the survivor becomes
 * main and survives scene loads.
 */
using UnityEngine;
using System;

public class MatchAudioAssistant : AudioAssistant
{
    protected override void Awake()
    {
        // Returning early here keeps a duplicate from running the base setup at all.
        if (main != null && main != this)
        {
            UnityEngine.Object.Destroy(this.gameObject);
            UnityEngine.Object.Destroy(this);
            return;
        }

        main = this;
        // DontDestroyOnLoad only works on root objects, so a parented instance is left alone.
        if (!this.transform.parent)
        {
            UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
        }
        base.Awake();
    }
}
