/*
 * Turns a button into a cross-promotion link: a click opens another game's store listing with a
 * referral query built from this app's package name, then logs an analytics event. Start destroys
 * the object on Amazon builds and whenever OtherGameName is not in AndroidList; otherwise it wires
 * the Button's click to OnClickMe. Each enum value has its own hard-coded URL in the OnClickMe
 * switch. A new value therefore needs an AndroidList entry to survive Start, and it needs a case
 * to open anything.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

public class OtherGameButton : MonoBehaviour
{
    /// <summary>
    /// The values are fixed numbers because Unity stores enum fields as integers, so renumbering
    /// would change the game picked in existing scenes.
    /// </summary>
    public enum enumOtherGameName
    {
        None = 0
        ,MagicMatch3 = 1
        ,BubbleBlast3D = 2
        ,BubbleShooterHoliday = 3
        ,FruityConnect = 4
        ,FruityParty = 5
        ,BubbleShooter = 6
        ,ValentineConnect = 7
        ,EasterConnect = 8
        ,Slide3Patrick = 9
        ,BlobParty = 10
        ,Slide3 = 11
        ,IceMatch = 12
        ,SameBlocks = 13
    }

    public Image icon;
    public Text gameName;
    Button button;
    public enumOtherGameName OtherGameName = enumOtherGameName.None;

    /// <summary>
    /// Start keeps a button only if its OtherGameName appears here. Only membership is checked, so
    /// the order does not matter.
    /// </summary>
    enumOtherGameName[] AndroidList = new enumOtherGameName[]
    {
        enumOtherGameName.MagicMatch3
        ,enumOtherGameName.BubbleBlast3D
        ,enumOtherGameName.BubbleShooterHoliday
        ,enumOtherGameName.FruityConnect
        ,enumOtherGameName.BubbleShooter
        ,enumOtherGameName.ValentineConnect
        ,enumOtherGameName.BlobParty
        ,enumOtherGameName.Slide3Patrick
        ,enumOtherGameName.EasterConnect
        ,enumOtherGameName.Slide3
        ,enumOtherGameName.IceMatch
        ,enumOtherGameName.SameBlocks
        ,enumOtherGameName.FruityParty

    };

    enumOtherGameName[] IOSList = new enumOtherGameName[]
    {
         enumOtherGameName.MagicMatch3
        ,enumOtherGameName.BubbleBlast3D
        ,enumOtherGameName.BubbleShooterHoliday
        ,enumOtherGameName.ValentineConnect
        ,enumOtherGameName.BlobParty
        ,enumOtherGameName.Slide3Patrick
        ,enumOtherGameName.EasterConnect
        ,enumOtherGameName.FruityConnect
        ,enumOtherGameName.BubbleShooter
        ,enumOtherGameName.IceMatch
    };

    /// <summary>
    /// The prefix goes in front of the tracked event path only when the GameTypeManager flag
    /// checked here is set.
    /// </summary>
    public string PrefixAnalytics
    {
        get
        {
            if(GameTypeManager.Instance.IsBlobPartyEaster2016) return "Easter2016/";
            return string.Empty;
        }
    }

    void Start()
    {
        // Destroy takes effect at the end of the frame, so on Amazon builds the lines below still
        // run for this object.
        if (AndroidPlugin.Core.IsAmazon())
		{
			Destroy(gameObject);
		}
		
        button = GetComponent<Button>();

        // The listener is added in code, so clicks reach OnClickMe without an inspector OnClick
        // entry.
        button.onClick.AddListener( () => 
                                    {
                                        OnClickMe();
                                    });

        // Listed values keep the button; any other value, None included, falls through to Destroy.
        if (AndroidList.Contains(OtherGameName))
            return;

        Destroy(gameObject);
    }

    public void OnClickMe()
    {
        // This strips the shared package prefix, so a package ending in .X makes the referrer read
        // X-LevelSelector for source, medium and campaign.
        string packageName = AndroidPlugin.Core.PackageName.Replace("com.renrivan.game.",string.Empty);
        // Each case percent-encodes the referrer (%3D for =, %26 for &), so the whole utm string
        // reaches the store as one parameter value.
        switch (OtherGameName)
        {
            // None only logs an error; tracking below still runs with the name None.
            case enumOtherGameName.None:
                Debug.LogError("OtherGame Button NOT SET IN LEVELSELECTOR !!!");
            break;

            case enumOtherGameName.MagicMatch3:
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.renrivan.game.MagicMatch3&referrer=utm_source%3D" + packageName + "-LevelSelector%26utm_medium%3D"+packageName+"-LevelSelector%26utm_campaign%3D"+packageName+"-LevelSelector");
            break;
            
            case enumOtherGameName.BubbleBlast3D:
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.renrivan.game.BubbleBlast3D&referrer=utm_source%3D"+packageName+"-LevelSelector%26utm_medium%3D"+packageName+"-LevelSelector%26utm_campaign%3D"+packageName+"-LevelSelector");
            break;
            
            case enumOtherGameName.BubbleShooterHoliday:
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.renrivan.game.BubbleShooterHoliday&referrer=utm_source%3D"+packageName+"-LevelSelector%26utm_medium%3D"+packageName+"-LevelSelector%26utm_campaign%3D"+packageName+"-LevelSelector");
            break;
            
            case enumOtherGameName.FruityConnect:
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.renrivan.game.FruityConnect&referrer=utm_source%3D"+packageName+"-LevelSelector%26utm_medium%3D"+packageName+"-LevelSelector%26utm_campaign%3D"+packageName+"-LevelSelector");
            break;
            
            case enumOtherGameName.BubbleShooter:
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.renrivan.game.BubbleShooter&referrer=utm_source%3D"+packageName+"-LevelSelector%26utm_medium%3D"+packageName+"-LevelSelector%26utm_campaign%3D"+packageName+"-LevelSelector");
            break;
            
            case enumOtherGameName.ValentineConnect:
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.renrivan.game.ValentineConnect&referrer=utm_source%3D"+packageName+"-LevelSelector%26utm_medium%3D"+packageName+"-LevelSelector%26utm_campaign%3D"+packageName+"-LevelSelector");
            break;
            
            case enumOtherGameName.EasterConnect:
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.renrivan.game.EasterConnect&referrer=utm_source%3D"+packageName+"-LevelSelector%26utm_medium%3D"+packageName+"-LevelSelector%26utm_campaign%3D"+packageName+"-LevelSelector");
            break;

            case enumOtherGameName.Slide3Patrick:
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.renrivan.game.Slide3Patrick&referrer=utm_source%3D"+packageName+"-LevelSelector%26utm_medium%3D"+packageName+"-LevelSelector%26utm_campaign%3D"+packageName+"-LevelSelector");
            break;
            
            case enumOtherGameName.BlobParty:
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.renrivan.game.BlobParty&referrer=utm_source%3D"+packageName+"-LevelSelector%26utm_medium%3D"+packageName+"-LevelSelector%26utm_campaign%3D"+packageName+"-LevelSelector");
            break;
            
            case enumOtherGameName.Slide3:
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.renrivan.game.Slide3&referrer=utm_source%3D"+packageName+"-LevelSelector%26utm_medium%3D"+packageName+"-LevelSelector%26utm_campaign%3D"+packageName+"-LevelSelector");
            break;

            case enumOtherGameName.SameBlocks:
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.renrivan.game.SameBlocks&referrer=utm_source%3D"+packageName+"-LevelSelector%26utm_medium%3D"+packageName+"-LevelSelector%26utm_campaign%3D"+packageName+"-LevelSelector");
            break;

            case enumOtherGameName.IceMatch:
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.renrivan.game.IceMatch&referrer=utm_source%3D"+packageName+"-LevelSelector%26utm_medium%3D"+packageName+"-LevelSelector%26utm_campaign%3D"+packageName+"-LevelSelector");
            break;

            case enumOtherGameName.FruityParty:
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.renrivan.game.FruitParty&referrer=utm_source%3D"+packageName+"-LevelSelector%26utm_medium%3D"+packageName+"-LevelSelector%26utm_campaign%3D"+packageName+"-LevelSelector");
            break;

            default:
            break;
            
        }

        // Tracking runs after every case, default included, and uses the enum name as the last
        // path segment.
        PluginScript.Instance.track(PrefixAnalytics + "LevelSelector/OtherGames/" + OtherGameName.ToString());
    }
}
