/*
 * Shows the app-of-the-day texture on this object's RawImage. While enabled it registers
 * SetTexture with the AppOfTheDayU5 singleton and removes it on disable. On Start, unless
 * AutoCallback is off, it also wires the nearby Button or AdvancedButton click to that singleton's
 * Clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[RequireComponent(typeof(RawImage))]
public class AppOfTheDayTexture : MonoBehaviour
{
    public bool AutoCallback = true;

    // Use this for initialization
    void Start()
    {
        if (!AutoCallback)
            return;

        Button button = GetComponent<Button>();
        // Looks on this object first, then on its parent; both button kinds are wired when
        // present.
        if (button == null)
            button = transform.parent.GetComponent<Button>();
        if (button != null)
            button.onClick.AddListener(AppOfTheDayU5.Instance.Clicked);

        AdvancedButton advancedButton = GetComponent<AdvancedButton>();
        if (advancedButton == null)
            advancedButton = transform.parent.GetComponent<AdvancedButton>();
        if (advancedButton != null)
            advancedButton.onClick.AddListener(AppOfTheDayU5.Instance.Clicked);
    }

    void OnEnable()
    {
        AppOfTheDayU5.Instance.addOnLoaded(SetTexture);
    }

    void OnDisable()
    {
        AppOfTheDayU5.Instance.onloaded -= SetTexture;
    }

    public void SetTexture(Texture t)
    {
        Debug.Log("AppofthedayTexture set ! " + t);
        // The image is enabled only here, so it appears once a texture is delivered.
        this.GetComponent<RawImage>().enabled = true;
        this.GetComponent<RawImage>().texture = t;
    }
}
