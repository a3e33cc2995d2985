/*
 * Shows a splash logo, then loads either the intro or the main game scene additively, and removes
 * itself once that scene is loaded. Awake picks the scene from a launch count kept in PlayerPrefs.
 * Start raises that count and fades the logo in. When the fade-in ends, the coroutine starts the
 * load. Update then watches the load and starts the fade-out, which destroys this object.
 */
using UnityEngine;
using System.Collections;

public class MagmaLoading : MonoBehaviour {

	[Header("Settings")]
	public int displayIntroSceneAfterXLaunch = 0;

	[Header("Touch and I break your legs")]
	public UnityEngine.UI.RawImage back = null;
	public UnityEngine.UI.Image mainLogo = null;

	private AsyncOperation asyncOp = null;
	private bool startedFadeOut = false;


	[Space(10)]
	private int SceneToLoadIndex = 1; //Intro is 1,2 is main game
	private int MainGameSceneIndex = 2;
	private int IntroSceneIndex = 1;

	private float duration = 1.5f;

	// Use this for initialization
	void Awake () 
	{
		// The count is read before Start raises it, so it equals the number of earlier launches.
		// With a threshold of 2, launches with a count of 0 and 1 go to the main game and later
		// launches go to the intro, unless AndroidPlugin.Core reports true.
		if (getlaunchCount () >= displayIntroSceneAfterXLaunch)
		{
			//IF YOUR AMAZON, SKIP YO ASS TO THE MAIN MENU BRO!
            if ( AndroidPlugin.Core.IsAmazon() )
            {
                SceneToLoadIndex = MainGameSceneIndex;
            }
            else
            {
            	SceneToLoadIndex = IntroSceneIndex;
            }
		}
		else
			SceneToLoadIndex = MainGameSceneIndex;

		bool fixedIt = true;

		// The current orientation is switched to its opposite and back, and then auto-rotation is
		// turned on.
		if(Screen.orientation == ScreenOrientation.PortraitUpsideDown){
			Screen.orientation = ScreenOrientation.Portrait;
			Screen.orientation = ScreenOrientation.PortraitUpsideDown;
		}else if(Screen.orientation == ScreenOrientation.Portrait){
			Screen.orientation = ScreenOrientation.PortraitUpsideDown;
			Screen.orientation = ScreenOrientation.Portrait;
		}else  if(Screen.orientation == ScreenOrientation.LandscapeRight){
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			Screen.orientation = ScreenOrientation.LandscapeRight;
		}
		else  if(Screen.orientation == ScreenOrientation.LandscapeLeft){
			Screen.orientation = ScreenOrientation.LandscapeRight;
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		}

		if(fixedIt){
			Screen.orientation = ScreenOrientation.AutoRotation;
		}


		checkScreenRotation();

	}

	void Start(){
		launchCountIncrement ();

        // Start Fade In
        StartCoroutine(startFade(true));

		checkScreenRotation();
	}

	void launchCountIncrement(){
		PlayerPrefs.SetInt ("MMUSIA_PreHomeCount", getlaunchCount () + 1);
		PlayerPrefs.Save ();
	}

	int getlaunchCount(){
		return	PlayerPrefs.GetInt ("MMUSIA_PreHomeCount", 0);
	}


	// Update is called once per frame
	void Update () 
	{
        // The flag makes sure the fade-out coroutine starts only once, however many frames the
        // load stays done.
        if (asyncOp != null && asyncOp.isDone && !startedFadeOut)
        {
            startedFadeOut = true;
            StartCoroutine(startFade(false));
        }
    }

	public IEnumerator startFade(bool fadeIn)
	{
		float timeStart = Time.time;
		// With a duration of 1.5, at 0.75 seconds percent is 0.5, so alpha is 0.5 going in or out.
		while (Time.time < (timeStart + duration))
        {
			// Determine Fade In/Out Amount
			float percent = ((Time.time - timeStart) / duration);
			float fade = (fadeIn) ? percent : (1f - percent);

			// Fade UI
			if (!fadeIn) 
			{
				// The background is faded only on the way out, so it stays as it was during the
				// fade-in.
				back.color = new Color(1f, 1f, 1f, fade);
			}

			mainLogo.color = new Color(1f, 1f, 1f, fade);

			// Wait Til Next Frame
			yield return null;
		}

		// Load Next Scene On Fade In Completion
		if (fadeIn)
		{
			// The load is additive, so this object stays alive until the fade-out destroys it.
			asyncOp = Application.LoadLevelAdditiveAsync(SceneToLoadIndex);
        }
		// Unload On Launch Scene On Fade Out Completion
		else
		{
			Destroy(gameObject);
		}
	}



	public void checkScreenRotation(){
	}
}
