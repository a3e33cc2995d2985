/*
 * Holds one persistent bot object with its version, its current project and an active flag. Awake
 * keeps the first instance and destroys any later duplicate together with its GameObject. The
 * survivor persists across scene loads only in play mode. Start resets the time scale to 1 and
 * clears the active flag.
 */
using UnityEngine;

public class BadAssBot : MonoBehaviour
{
    public static BadAssBot ins;

    public bool isBotActive = false;

    public enum enumBotVersion
    {
        Nix,
        Zenmelia
    }

    public enumBotVersion botVersion = enumBotVersion.Nix;

    private BadAssBot()
    {

    }

    public enum enumProjects
    {
        BlobParty,
        FruityConnect,
        SlideSaintPatrick,
        ValentineConnect,
        EasterConnect,
        FruitParty,
        Slide3,
        BlobPartyEaster2016,
        SameGame
    }

    /// <summary>
    /// BottomAutoPromo reads this to leave out promo entries for the running project.
    /// </summary>
    public enumProjects currentBotProject = enumProjects.BlobParty;

    void Awake()
    {
        if (ins != null && ins != this)
        {
            Destroy(this);
            Destroy(this.gameObject);
            return;
        }
        else
        {
            ins = this;
        }
        if (Application.isPlaying)
        {
            DontDestroyOnLoad(this);
        }
    }

    // Use this for initialization
    void Start()
    {
        Time.timeScale = 1;
        isBotActive = false;
    }

    public int GetMoveUsed()
    {
        return 0;
    }

    public void SetMoveUsed()
    {
        
    }

    public void YouWon()
    {
      
    }

    public void YouLost()
    {
      
    }
}
