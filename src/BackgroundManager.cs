/*
 * Shows one of four inspector-assigned background sprites by setting the sprite of an Image on the
 * same GameObject, with the choice made by enum value. Callers reach it through a single
 * scene-wide instance, which is set in Awake or looked up the first time Instance is read. Later
 * copies destroy themselves and their GameObject.
 */
using UnityEngine;
using UnityEngine.UI;


public class BackgroundManager : MonoBehaviour
{
    public enum enumBackgroundType
    {
        Day,
        Noon,
        Rain,
        Snow
    }

    public Sprite BGDay;
    public Sprite BGNoon;
    public Sprite BGRain;
    public Sprite BGSnow;

    private static BackgroundManager instance = null;
    public static BackgroundManager Instance
    {
        get
        {
            if (instance == null)
            {
                // The lazy lookup lets callers reach the component even before its Awake has run;
                // the result stays null if the scene has none.
                instance = FindObjectOfType<BackgroundManager>();
            }

            return instance;
        }
    }

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this);
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }
    }

    public void setBackground(enumBackgroundType BackgroundType)
    {
        // Values outside the four listed cases leave the current sprite unchanged.
        switch (BackgroundType)
        {
            case enumBackgroundType.Day:
                GetComponent<Image>().sprite = BGDay;
                break;
            case enumBackgroundType.Noon:
                GetComponent<Image>().sprite = BGNoon;
                break;
            case enumBackgroundType.Rain:
                GetComponent<Image>().sprite = BGRain;
                break;
            case enumBackgroundType.Snow:
                GetComponent<Image>().sprite = BGSnow;
                break;
        }
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
