/*
 * Routes scene changes through an intermediate "Loading" scene. LoadLevel stores the target in
 * GlobalManager and loads "Loading", where this component hides the ad banner and then loads the
 * real scene chosen from that stored value. An unset or unknown target falls back to "Menu".
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LoadingManager : MonoBehaviour
{
    public enum enumSceneToLoad { None, Home, LevelSelector, Game, BlobPartyEaster2016LevelSelector, BlobPartyEaster2016Game };
    public Slider uiSlider;
    public TutoPopupManager tutoPopupManager;

    public static void LoadLevel(enumSceneToLoad sceneToLoad)
    {
        if (LevelsManagerPrefab.Instance != null)
        {
            // Called with false before switching, and only when the LevelsManagerPrefab singleton
            // exists.
            LevelsManagerPrefab.Instance.KillMeIfIamFamous(false);
        }
        GlobalManager.Instance.sceneToLoad = sceneToLoad;
        UnityEngine.Application.LoadLevel("Loading");
    }
    void Awake()
    {
        // Runs in Awake so the tutorial popup manager is in loading mode before any Start.
        tutoPopupManager.isLoadingMode = true;
    
	}
	
    void Start()
    {
        PluginScript.Instance.hidePub(0);
        Debug.Log("hide pub");
        StartCoroutine(loadCoroutine());

    }

    IEnumerator loadCoroutine()
    {
        // The short wait lets the Loading scene show before the next scene load starts.
        yield return new WaitForSeconds(0.01f);
        switch(GlobalManager.Instance.sceneToLoad)
        {
            case enumSceneToLoad.None:
                Debug.LogError("NO SCENE SET TO LOAD !!!");
                Application.LoadLevel("Menu");
                break;
            case enumSceneToLoad.Home:
                Application.LoadLevel("Menu");
                break;
            case enumSceneToLoad.LevelSelector:
                Application.LoadLevel("LevelSelector");
                break;
            case enumSceneToLoad.Game:
                Application.LoadLevel("Main2");
                break;
            case enumSceneToLoad.BlobPartyEaster2016LevelSelector:
                // The Easter selector also switches the skin type before loading, so the next
                // scene sees the Easter skin.
                LevelsManagerPrefab.Instance.KillMeIfIamFamous(true);
                GameTypeManager.Instance._skintype = GameTypeManager.GameSkinType.BlobPartyEaster2016;
                Application.LoadLevel("LevelSelectorEaster2016");
                break;
            case enumSceneToLoad.BlobPartyEaster2016Game:
                Application.LoadLevel("Main2Easter2016");
                break;
            default:
                Application.LoadLevel("Menu");
                break;
        }
    }
}
