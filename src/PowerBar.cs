using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stores the power bar background on GameManager the first time, if it is not set yet.
/// </summary>
public class PowerBar : MonoBehaviour 
{
    void OnEnable()
    {
        if (GameManager.Instance.UIGameBottomBarBack == null)
        {

            // GameObject.Find returns null if the path is missing or inactive; nothing is stored then.
            GameObject bg = GameObject.Find("GameUI/Powerbar/Background");
            Image image = bg != null ? bg.GetComponent<Image>() : null;
            if (image != null)
            {
                GameManager.Instance.UIGameBottomBarBack = GameObject.Find("GameUI/Powerbar/Background").GetComponent<Image>();
            }
        }
    }
}
