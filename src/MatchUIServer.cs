/*
 * Sets the static main reference to this instance after the inherited UIServer setup.
 */
using UnityEngine;

public class MatchUIServer : UIServer
{
    protected override void Awake()
    {
        base.Awake();
        main = this;
    }
}
