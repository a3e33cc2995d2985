/*
 * Keeps the player's item counts in a dictionary keyed by enumBonusType, stores them as
 * "name;count" lines, and offers static helpers that read, set, give and take items by string
 * name. Start seeds default counts, overlays the saved ones, writes them back, may initialize
 * Unity Ads and starts a once-per-second lives check. Each save writes to SecurePrefsX and
 * bonusPref and raises bonusVersion. The Cloud.DataBehaviour overrides pack that version and text
 * for the cloud and accept an incoming copy only when its version is newer. The static accessors
 * go through Instance, which finds the component and runs Start on first use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


using UnityEngine.Advertisements;

public class BonusManager : Cloud.DataBehaviour
{
    public enum enumBonusType
    {
        None = 0,
        Freebombs = 1,
        Cut = 2,
        Switch = 3,
        Shake = 4,
        Finger = 5,
        Coins = 6,
        Lives = 7,
        MoreMoves = 8,
        MoreTime = 9,
        boosterMove = 10,
        boosterColor = 11,
        boosterBomb = 12,
    }

    #region Singleton
    private static BonusManager __instance = null;
    public static BonusManager Instance
    {
        get
        {
            if (__instance == null)
            {
                __instance = FindObjectOfType<BonusManager>();
                // Calling Start here lets the static helpers use the dictionary before Unity has
                // called Start; the started flag keeps the seeding from running twice.
                __instance.Start();
            }

            return __instance;
        }
    }
    #endregion

    // Info sur les bonus

    /// <summary>
    /// Permet de connaitre le prix d'un bonus
    /// </summary>
    public static int GetBonusPrice(enumBonusType type)
    {
        // None and any unlisted value fall through to the 1000000000 return below.
        switch (type)
        {
            case enumBonusType.Freebombs:
                return 50;
            case enumBonusType.Cut:
                return 5;
            case enumBonusType.Switch:
                return 5;
            case enumBonusType.Shake:
                return 50;
            case enumBonusType.Finger:
                return 10;
            case enumBonusType.Coins:
                return -100;
            case enumBonusType.Lives:
                return 5;
            case enumBonusType.MoreMoves:
                return 25;
            case enumBonusType.MoreTime:
                return 5;
            case enumBonusType.boosterMove:
                return 50;
            case enumBonusType.boosterColor:
                return 50;
            case enumBonusType.boosterBomb:
                return 50;
        }

        return 1000000000;
    }

    /// <summary>
    /// Permet de récupérer le nom en chaine de caractère depuis le bonus
    /// </summary>
    public static string GetBonusStringName(enumBonusType type)
    {
        // Each string here must match a case in GetBonusFromName, so the two switches change
        // together; saveBonus writes these names and loadBonus reads them back through that
        // pairing.
        switch (type)
        {
            case enumBonusType.Freebombs:
                return "freebombs";
            case enumBonusType.Cut:
                return "cut";
            case enumBonusType.Switch:
                return "switch";
            case enumBonusType.Shake:
                return "shake";
            case enumBonusType.Finger:
                return "finger";
            case enumBonusType.Coins:
                return "coins";
            case enumBonusType.Lives:
                return "lives";
            case enumBonusType.MoreMoves:
                return "move";
            case enumBonusType.MoreTime:
                return "time";
            case enumBonusType.boosterMove:
                return "boostermove";
            case enumBonusType.boosterColor:
                return "boostercolor";
            case enumBonusType.boosterBomb:
                return "boosterbomb";
        }

        return string.Empty;
    }

    /// <summary>
    /// Permet de récupérer le bonus depuis le nom en chaine de caractère
    /// </summary>
    public static enumBonusType GetBonusFromName(string name)
    {
        // Unknown names log an error and map to None, so callers get None rather than an
        // exception.
        switch (name)
        {
            case "freebombs":
                return enumBonusType.Freebombs;
            case "cut":
                return enumBonusType.Cut;
            case "switch":
                return enumBonusType.Switch;
            case "shake":
                return enumBonusType.Shake;
            case "finger":
                return enumBonusType.Finger;
            case "coins":
                return enumBonusType.Coins;
            case "lives":
                return enumBonusType.Lives;
            case "move":
                return enumBonusType.MoreMoves;
            case "time":
                return enumBonusType.MoreTime;
            case "boostermove":
                return enumBonusType.boosterMove;
            case "boostercolor":
                return enumBonusType.boosterColor;
            case "boosterbomb":
                return enumBonusType.boosterBomb;
        }

        Debug.LogError("BAD ENUM NAME " + name);
        return BonusManager.enumBonusType.None;
    }

    public enum enumLastVideoRequestType
    {
        Coins,
        Live,
        MoreMoves,
        MoreTime
    }

    public int maxLives = 5;

    public int lifeCoinsCost = 5;

    /// <summary>
    /// Both are read live from the dictionary, so they show new counts right after GiveItem or
    /// TakeItem.
    /// </summary>
    public static int coinsLeft
    {
        get
        {
            return GetItemBalance("coins");
        }
    }

    public static int livesLeft
    {
        get
        {
            return GetItemBalance("lives");
        }
    }

    /// <summary>
    /// Permet de connaître le nombre de bonus maximum
    /// </summary>
    public static int GetBonusMaximum(enumBonusType type)
    {
        // Only Lives has a real cap, of 5; every other type returns 1000000000.
        switch (type)
        {
            case enumBonusType.Lives:
                return 5;
            default:
                return 1000000000; // Largement suffisant pour ne pas avoir de limite !!! LOL
        }
    }

    /// <summary>
    /// Unity does not serialize this field; its contents come only from Start, loadBonus and the
    /// item helpers.
    /// </summary>
    [System.NonSerialized]
    Dictionary<enumBonusType, int> bonus = new Dictionary<enumBonusType, int>();

    private bool started = false;

    /// <summary>
    /// ## BONUS ##
    /// </summary>
    /// 
    /// 
    private void Awake()
    {
        // Reading Instance here can trigger the lookup and Start, so the first instance found is
        // seeded before Unity's own Start reaches it; any other copy destroys itself and its
        // GameObject.
        if (Instance != null && Instance != this)
        {
            Destroy(this);
            Destroy(gameObject);
        }
    }


    // **************************
    // *** BONUS MANAGER LOGIC ***
    // **************************
    /// <summary>
    /// A chaque chargement, l'instance vérifie si il y'a un fichier contenant les bonus, si non elle le crée
    /// </summary>
    void Start()
    {
        // This guard matters because Instance may call Start before Unity does, and a second Add
        // of the same keys would throw.
        if (started)
        {
            return;
        }

        started = true;


        /**
	     * GAME START BONUSES
	     */
        bonus.Add(enumBonusType.Cut, 3);
        bonus.Add(enumBonusType.Freebombs, 3);
        bonus.Add(enumBonusType.Switch, 3);
        bonus.Add(enumBonusType.Shake, 3);
        bonus.Add(enumBonusType.Finger, 3);
        bonus.Add(enumBonusType.Coins, 100);
        bonus.Add(enumBonusType.MoreMoves, 1);
        bonus.Add(enumBonusType.MoreTime, 3);
        bonus.Add(enumBonusType.Lives, 5);

        bonus.Add(enumBonusType.boosterMove, 0);
        bonus.Add(enumBonusType.boosterColor, 0);
        bonus.Add(enumBonusType.boosterBomb, 0);

        // Loading after seeding lets saved counts override the defaults, while types missing from
        // storage keep them; the save right after writes every key back and raises bonusVersion by
        // one.
        loadBonus();
        saveBonus();

        //Début AUDIENCE ADS

        if (VideoReward.Instance == null)
        {
            // This is skipped when a VideoReward instance exists, and isUnityAdsReady defers to
            // that instance as well.
            initUnityAds(false);
        }
        //Fin AUDIENCE ADS

        StartCoroutine(checkLives());
    }

    /// <summary>
    /// Polls LivesManager.checkLife once per second for as long as the coroutine runs, which ends
    /// when the GameObject is destroyed or deactivated.
    /// </summary>
    System.Collections.IEnumerator checkLives()
    {
        while (true)
        {
            LivesManager.checkLife();
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// bonusPref holds the newline-joined "name;count" text that is also sent to the cloud, and
    /// bonusVersion counts saves so sync can tell which copy is newer.
    /// </summary>
    public PlayerPreferenceString bonusPref;
    public PlayerPreference bonusVersion;

    /// <summary>
    /// Charge les bonus depuis le stockage local.
    /// </summary>
    public void loadBonus()
    {
        // bonusPref takes priority, and the SecurePrefsX array is read only when the pref text is
        // empty; for example, "cut;7\ncoins;120" yields two entries.
        string[] tabbonus = (bonusPref.val.Length == 0)
            ? SecurePrefsX.GetStringArray("bonus")
            : bonusPref.val.Split(new char[] { '\n' });

        for (int i = 0; i < tabbonus.Length; ++i)
        {
            // Each entry must have the form name;count with an integer count; "cut;7" gives name
            // "cut" and count 7, which overwrites the seeded 3 for Cut.
            string[] nameAndCount = tabbonus[i].Split(new char[] { ';' });

            if (bonus.ContainsKey(GetBonusFromName(nameAndCount[0])))
            {
                bonus[GetBonusFromName(nameAndCount[0])] = int.Parse(nameAndCount[1]);
            }
            else
            {
                // A name not yet in the dictionary is added; an unrecognized name maps to None and
                // so adds a None entry.
                bonus.Add(GetBonusFromName(nameAndCount[0]), int.Parse(nameAndCount[1]));
            }
            // Negative stored counts are clamped to zero on load.
            if (bonus[GetBonusFromName(nameAndCount[0])] < 0)
            {
                bonus[GetBonusFromName(nameAndCount[0])] = 0;
            }
        }
    }

    /// <summary>
    /// Sauvegarde les bonus dans un stockage local
    /// </summary>
    public void saveBonus()
    {
        // Line order follows dictionary order, which does not matter on reading because loadBonus
        // matches entries by name.
        string[] tabbonus = new string[bonus.Count];

        int index = 0;

        foreach (KeyValuePair<enumBonusType, int> b in bonus)
        {
            tabbonus[index] = GetBonusStringName(b.Key) + ";" + b.Value;
            ++index;
        }

        // Both stores get the same lines, so either one can feed loadBonus.
        SecurePrefsX.SetStringArray("bonus", tabbonus);
        bonusPref.val = string.Join("\n", tabbonus);

        // Every save raises the version that sync compares against, even a save that changed
        // nothing.
        bonusVersion.val = bonusVersion.val + 1;
    }

    public static int GetItemBalance(string item)
    {
        // An unknown name maps to None, which returns 0 unless a None entry was loaded.
        enumBonusType type = GetBonusFromName(item);
        if (Instance.bonus.ContainsKey(type))
        {
            return Instance.bonus[type];
        }
        else
        {
            return 0;
        }
    }

    public static void setItemValueByForce(string item, int count)
    {
        enumBonusType type = GetBonusFromName(item);
        // Only existing types are set and saved; for an unknown name the method just logs an
        // error.
        if (Instance.bonus.ContainsKey(type))
        {
            Instance.bonus[type] = count;
            Instance.saveBonus();
        }
        else
        {
            Debug.LogError(item + " DOES NOT EXISTS IN BONUS MANAGER !!!");
        }
    }

    /**
      * ShopManager Access
      */
    public static void TakeItem(string item, int amount)
    {
        enumBonusType type = GetBonusFromName(item);
        // Unlike setItemValueByForce, this needs the type to be a key already, or the indexer read
        // throws KeyNotFoundException; item counters and shop entries refresh before the save,
        // which also raises bonusVersion.
        Instance.bonus[type] = Instance.bonus[type] - amount;
        ItemCounter.RefreshAll();
        ShopItemForList.RefreshAll();
        Instance.saveBonus();
    }

    public static void GiveItem(string item, int amount)
    {
        enumBonusType type = GetBonusFromName(item);
        // Follows the same flow as TakeItem, with the amount added instead of subtracted.
        Instance.bonus[type] = Instance.bonus[type] + amount;
        ItemCounter.RefreshAll();
        ShopItemForList.RefreshAll();
        Instance.saveBonus();
    }
    //Debut AUDIENCE ADS

    public bool Android_TestMode
    {
        get
        {
            // Both test-mode properties share the same logic. They are true only for a link game
            // with a skin other than Normal, Valentine or Easter, or for a game of none of the
            // listed types.
            if (GameTypeManager.Instance.isLinkGame())
            {
                if (GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Normal)
                {
                    return false;
                }
                else if (GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Valentine)
                {
                    return false;
                }
                else if (GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Easter)
                {
                    return false;
                }
            }
            else if (GameTypeManager.Instance.isMatchGame())
            {
                return false;
            }
            else if (GameTypeManager.Instance.IsSlide)
            {
                return false;
            }
            else if (GameTypeManager.Instance.IsSame)
            {
                return false;
            }
            return true;
        }
    }

    public bool iOS_TestMode
    {
        get
        {
            if (GameTypeManager.Instance.isLinkGame())
            {
                if (GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Normal)
                {
                    return false;
                }
                else if (GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Valentine)
                {
                    return false;
                }
                else if (GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Easter)
                {
                    return false;
                }
            }
            else if (GameTypeManager.Instance.isMatchGame())
            {
                return false;
            }
            else if (GameTypeManager.Instance.IsSlide)
            {
                return false;
            }
            else if (GameTypeManager.Instance.IsSame)
            {
                return false;
            }
            return true;
        }
    }

    public void initUnityAds(bool test)
    {
        // On platforms without Unity Ads support, this returns before anything else.
        if (!Advertisement.isSupported)
        {
            Debug.LogError("UnityAds not supported !!!");
            return;
        }

        // Android_TestMode is also passed as the test flag to each Initialize call below.
        if (Android_TestMode)
        {
            Debug.LogError("UNITY ADS ANDROID EN MODE TEST !!!!!!!!!!!!!!");
        }

        // IsIceMatch is checked before isMatchGame, so an ice match takes its own branch first.
        if (GameTypeManager.Instance.IsIceMatch)
        {
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID_MATCH_ICE", Android_TestMode); //MatchIceMode
        }
        else if (GameTypeManager.Instance.isMatchGame())
        {
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID_MATCH", Android_TestMode); //MatchMode
        }
        else if (GameTypeManager.Instance.isLinkGame())
        {
            // A link game whose skin is not Normal, Valentine or Easter matches none of these
            // branches and initializes nothing.
            if (GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Normal)
            {
                Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID_LINK", Android_TestMode); //LinkMode
            }
            else if (GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Valentine)
            {
                Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID_LINK_VALENTINE", Android_TestMode); //LinkValentine
            }
            else if (GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Easter)
            {
                Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID_LINK_EASTER", Android_TestMode); //LinkEaster
            }

        }
        else if (GameTypeManager.Instance.IsSlide)
        {
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID_SLIDE", Android_TestMode); //SlideMode

        }
        else if (GameTypeManager.Instance.IsSame)
        {
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID_SAME", Android_TestMode); //SameMode

        }
        else
        {
            // Any other game type falls back to the link game ID.
            Debug.Log("Le type de jeu indiqué n'est pas encore géré !!!!!");
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID_LINK", Android_TestMode);
        }


    }


    public bool isUnityAdsReady()
    {
        Debug.Log("UnityAds Ready ? " + Advertisement.IsReady(videozone) + " | " + Advertisement.IsReady() + " -- " + Advertisement.isSupported + " - " + Advertisement.isInitialized);
        // When a VideoReward instance is present, it decides readiness instead of the Unity Ads
        // placement named by videozone.
        if (VideoReward.Instance != null)
        {
            return VideoReward.Instance.IsReady();
        }
        return Advertisement.IsReady(videozone);
    }

    public string videozone = "rewardedVideoZone";

    /// <summary>
    /// The layout is four version bytes plus one byte per character of bonusPref, and fill and sync
    /// both assume it; for example, "cut;3" gives 4 + 5 = 9 bytes.
    /// </summary>
    public override int length() { return bonusPref.val.Length + 4; }
    public override void fill(byte[] data, int start)
    {
        // BitConverter uses the machine's byte order, and sync reads the value back with
        // BitConverter.ToInt32 in the same order.
        byte[] versionBytes = BitConverter.GetBytes(bonusVersion.val);

        foreach (byte b in versionBytes) { data[start++] = b; }
        // Each char is stored as a single byte, matching the one-byte-per-character count in
        // length().
        foreach (char c in bonusPref.val.ToCharArray()) { data[start++] = (byte)c; }
    }
    public override void sync(byte[] data, int start, int size, Cloud.DataVersion exVersion)
    {
        int pVersion = BitConverter.ToInt32(data, start);

        // Only a strictly newer incoming version replaces local data; an equal or older version is
        // ignored.
        if (pVersion > bonusVersion.val)
        {
            bonusVersion.val = pVersion;

            // size includes the four version bytes, so the text is size - 4 bytes starting at
            // start + 4.
            char[] stringBytes = new char[size - 4];
            for (int i = 0; i < stringBytes.Length; ++i) { stringBytes[i] = (char)data[start + i + 4]; }
            bonusPref.val = new string(stringBytes);

            // Reloading makes the dictionary match the new text; saveBonus is not called, so
            // SecurePrefsX keeps its older array until the next save, but loadBonus reads
            // bonusPref first anyway.
            loadBonus();
        }
    }
    /// <summary>
    /// The callback is registered on bonusPref, which saveBonus and sync both write.
    /// </summary>
    public override void register_onchange(Action onchange) { bonusPref.addOnChange(onchange); }
}
