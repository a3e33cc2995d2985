/*
 * Holds the text fields of a description screen and a static map from Unity's SystemLanguage to
 * short language codes. copyDescToClipBoard writes the description in three forms (raw,
 * URI-escaped, and with spaces and newlines percent-encoded by hand). Each form goes to the log,
 * and the two encoded forms go to the DeviceManager echo call. All three are also shown as INFO
 * alerts.
 */
using UnityEngine;
using UnityEngine.UI;

public class NixTmpDescScript : MonoBehaviour
{
    public Text langText;
    public Text appName;
    public Text keywordsText;
    public Text descriptionText;

    private int last = 0;


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void copyNameToClipBoard()
    {
    }

    public void copyDescToClipBoard()
    {
        // Raw text is logged twice, once with a label and once on its own.
        Debug.Log("*DESC*\n" + descriptionText.text);
        print(descriptionText.text);

        // EscapeUriString encodes spaces as %20 and newlines as %0A but leaves reserved characters
        // such as & and ? as they are.
        Debug.Log("*WWW*\n" + System.Uri.EscapeUriString(descriptionText.text));
        // Hand encoding changes only spaces and \n, so "a b\nc" becomes "a%20b%0Ac"; tabs, \r and
        // every other character pass through unchanged.
        Debug.Log("*WWWWW*\n" + descriptionText.text.Replace(" ", "%20").Replace("\n", "%0A"));
        // Both encoded forms go to the device echo, the URI-escaped one first.
        DeviceManager.Instance.echo(System.Uri.EscapeUriString(descriptionText.text));
        DeviceManager.Instance.echo(descriptionText.text.Replace(" ", "%20").Replace("\n", "%0A"));

        // Three alerts follow, showing the raw, URI-escaped and hand-encoded text in that order,
        // each with the same title and last argument.
        INFO.instance.Alert("toto", null, "descriptionText.text :\n" + descriptionText.text, 10);
        INFO.instance.Alert("toto", null, "System.Uri.EscapeUriString(descriptionText.text)\n" + System.Uri.EscapeUriString(descriptionText.text), 10);
        INFO.instance.Alert("toto", null, (descriptionText.text.Replace(" ", "%20").Replace("\n", "%0A")), 10);
    }

    public void copyKeyToClipBoard()
    {
    }

    /// <summary>
    /// Returns a lowercase code for the language. Most codes are two-letter, but Belarusian gives
    /// "by", Hebrew gives "iw" and Serbo-Croatian gives "sh".
    /// </summary>
    public static string SystemLanguageToString(SystemLanguage lang)
    {
        switch (lang)
        {
            case SystemLanguage.Afrikaans:
                return "af";
            case SystemLanguage.Arabic:
                return "ar";
            case SystemLanguage.Basque:
                return "eu";
            case SystemLanguage.Belarusian:
                return "by";
            case SystemLanguage.Bulgarian:
                return "bg";
            case SystemLanguage.Catalan:
                return "ca";
            // Plain Chinese gives "zh", while the simplified and traditional variants further down
            // get their own codes.
            case SystemLanguage.Chinese:
                return "zh";
            case SystemLanguage.Czech:
                return "cs";
            case SystemLanguage.Danish:
                return "da";
            case SystemLanguage.Dutch:
                return "nl";
            case SystemLanguage.English:
                return "en";
            case SystemLanguage.Estonian:
                return "et";
            case SystemLanguage.Faroese:
                return "fo";
            case SystemLanguage.Finnish:
                return "fi";
            case SystemLanguage.French:
                return "fr";
            case SystemLanguage.German:
                return "de";
            case SystemLanguage.Greek:
                return "el";
            case SystemLanguage.Hebrew:
                return "iw";
            case SystemLanguage.Hungarian:
                return "hu";
            case SystemLanguage.Icelandic:
                return "is";
            case SystemLanguage.Indonesian:
                return "id";
            case SystemLanguage.Italian:
                return "it";
            case SystemLanguage.Japanese:
                return "ja";
            case SystemLanguage.Korean:
                return "ko";
            case SystemLanguage.Latvian:
                return "lv";
            case SystemLanguage.Lithuanian:
                return "lt";
            case SystemLanguage.Norwegian:
                return "no";
            case SystemLanguage.Polish:
                return "pl";
            case SystemLanguage.Portuguese:
                return "pt";
            case SystemLanguage.Romanian:
                return "ro";
            case SystemLanguage.Russian:
                return "ru";
            case SystemLanguage.SerboCroatian:
                return "sh";
            case SystemLanguage.Slovak:
                return "sk";
            case SystemLanguage.Slovenian:
                return "sl";
            case SystemLanguage.Spanish:
                return "es";
            case SystemLanguage.Swedish:
                return "sv";
            case SystemLanguage.Thai:
                return "th";
            case SystemLanguage.Turkish:
                return "tr";
            case SystemLanguage.Ukrainian:
                return "uk";
            case SystemLanguage.Vietnamese:
                return "vi";
            // Simplified and Traditional Chinese get four-letter codes with no separator, "zhcn"
            // and "zhtw".
            case SystemLanguage.ChineseSimplified:
                return "zhcn";
            case SystemLanguage.ChineseTraditional:
                return "zhtw";
            // Unknown and every enum value not listed fall back to "en", so the method never
            // returns null or an empty string.
            case SystemLanguage.Unknown:
                return "en";
            default:
                return "en";
        }
    }
}
