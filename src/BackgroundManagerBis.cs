/*
 * Sets the sprite of an Image on the same GameObject from an inspector-assigned array, by index.
 * Callers use a single instance registered in Awake, and later copies destroy their whole
 * GameObject.
 */
using UnityEngine;
using UnityEngine.UI;


public class BackgroundManagerBis : MonoBehaviour
{
    public Sprite[] BGs;

    private static BackgroundManagerBis instance = null;
    public static BackgroundManagerBis Instance
    {
        get
        {
            // There is no lazy lookup here, so this stays null until Awake has run on some
            // instance.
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

    public void setBackground(int BackgroundID)
    {
        if (BGs.Length == 0)
        {
            Debug.LogError("MANQUE LES BACKGROUNDS !!!");
            return;
        }

        // Example: with three sprites, ID 2 shows BGs[2], while ID 3 or -1 falls back to BGs[0],
        // and that fallback is skipped if the slot is empty.
        if (BackgroundID >= 0 && BackgroundID < BGs.Length)
        {
            GetComponent<Image>().sprite = BGs[BackgroundID];
        }
        else
        {
            // On met le background 1 par défaut
            if (BGs[0] != null)
            {
                GetComponent<Image>().sprite = BGs[0];
            }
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
