/*
 * Singleton tutorial popup: the first instance to wake is stored statically, later instances
 * destroy themselves, and SetText shows the given string in uppercase.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class TutorialPopup : MonoBehaviour
{
    private static TutorialPopup instance;
    private TutorialPopup () { }
    /// <summary>
    /// Returns null until some instance's Awake has run.
    /// </summary>
    public static TutorialPopup Instance { get {return instance;} }

    private void Awake ()
    {
        if (instance != null && instance != this)
        {
            UnityEngine.Object.Destroy(this.gameObject);
            UnityEngine.Object.Destroy(this);
        }
        else 
            instance = this;
    }

    public Text message;
    public void SetText (string str)
    {
        // Throws if message is unassigned or str is null; the uppercasing follows the current
        // culture.
        message.text = str.ToUpper();
    }
}
