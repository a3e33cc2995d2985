using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Back button that also fires on the Escape key and, when timeOut is set, submits itself after
/// timeoutInSec seconds.
/// </summary>
public class EscapeButton : MonoBehaviour {

	public bool dontSubmitOnNotDefaultPage;

    private Button button;

    public bool timeOut;
	public float timeoutInSec;
	private float elaspedTime = 0f;
    private bool clicked;
    private float timeBeforAllowedClick =0.5f;
    private string myPopupName = string.Empty;

    // Use this for initialization
    void Start()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(() => {
            OnClickMe();
        });
    }

    void OnEnable()
    {
        elaspedTime = 0f;
        CancelInvoke("ResetElapsed");
        clicked = false;
    }

    void OnDisable()
    {
        elaspedTime = 0f;
        CancelInvoke("ResetElapsed");
        // While disabled, clicked stays true so Update cannot submit. OnEnable re-arms it.
        clicked = true; //hack
    }
 

	// Update is called once per frame
	void Update () 
	{
		// With dontSubmitOnNotDefaultPage set, the timer, auto-close and Escape all pause while
		// another page is shown.
		if (dontSubmitOnNotDefaultPage && !UIServerNix.main.isDefaultPage)
			return;

        elaspedTime += Time.deltaTime;
		if (timeOut && timeoutInSec < elaspedTime)
		{
            if (!clicked)
            {
                clicked = true;
                Debug.Log("AUTO CLOSE");
                GetComponent<Button>().OnSubmit(null); 
            }
		}

        if (Input.GetKeyUp(KeyCode.Escape) && !clicked)
        {
            clicked = true;
            GetComponent<Button>().OnSubmit(null); 
            elaspedTime = 0f;
        }
	}

    public void OnClickMe()
    {
        // Clicks in the first 0.5 s after enable or after a reset are ignored; an ignored one
        // leaves Escape and auto-close armed.
        if (elaspedTime < timeBeforAllowedClick)
        {
            clicked = false;
            return;
        }

        Debug.Log(myPopupName + " : Clicked Escape | elaspedTime : " + elaspedTime);
        
        // -10000 blocks further clicks. ResetElapsed restores 0 after 0.2 s, and another 0.5 s
        // must pass before the next click counts.
        elaspedTime = -10000f;
        Invoke("ResetElapsed", 0.2f);


        //Check science on on clicker si on est pas sur la bonne popup, google peur.
        if (myPopupName != string.Empty)
        {
            // Once a popup name is set, the click only goes back while that popup is current and
            // is not the go-back target.
            if (myPopupName != UIServerNix.main._currentPage || myPopupName == UIServerNix.main.goBackToPage)
            {
                clicked = false;
                return;
            }
        }
        
        AudioAssistant.Shot("backClicked");
        Common.goBackToPreviousPageIfAvailable();
    }

    public void ResetElapsed()
    {
        elaspedTime = 0f;
    }

	public void ForceClickButton()
	{
		button.OnSubmit(null); 
	}

    public void myPopup(string name)
    {
        myPopupName = name;
        Debug.Log("current page : "+ name);
    }
}
