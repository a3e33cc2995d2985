/*
 * Shows a bottom bar that promotes a randomly chosen game from a configured list and opens its
 * store page when clicked. Awake keeps a single instance. The first OnEnable runs Init, which
 * takes the bar background from GameManager, derives the current game's name from the package name
 * and filters the list. Every enable then rebinds the button and picks a new item. On win and lose
 * pages before level index 10 the bar's children are hidden instead, and when Core.IsAmazon is
 * true the bar is shrunk and does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class BottomAutoPromo : MonoBehaviour {

    static BottomAutoPromo instance = null;
    public static BottomAutoPromo Instance
    {
        get
        {
            return instance;
        }
    }

    [Serializable]
    public class BottomItem {
        public string gameName = "";
        public Sprite icon;
        public string packageName = "";
        public string iTunesId = "";

        public bool isMatchEngineGame = false;
        public BadAssBot.enumProjects project = BadAssBot.enumProjects.BlobParty;

        public string MiniPageUrl = "http://m.renrivan.com/";

    }

    private string currentGameName = "NotSet";
    public Text gameNameText;
    public Image gameIcon;
    public Image BottomBarBack;

    private BottomItem currentItem;

    [SerializeField]
    public List<BottomItem> items;

    public GameObject[] childrenGameObjects;

    private Button button;

    private bool isInit = false;

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this);
            Destroy(this.gameObject);
            return;
        }
        else
        {
            instance = this;
        }
    }

    // Use this for initialization
    void Start () {
    }

    void Init() {

        this.BottomBarBack.sprite = GameManager.Instance.UIGameBottomBarBack.sprite;

        this.currentGameName = AndroidPlugin.Core.PackageName.Replace("com.renrivan.game.", string.Empty);

        // For this project, the match-engine entry of the base project is removed as well.
        if(BadAssBot.ins.currentBotProject == BadAssBot.enumProjects.BlobPartyEaster2016) {
            items.Remove(items.Find(s => s.isMatchEngineGame && s.project == BadAssBot.enumProjects.BlobParty ));
        }

        // Keeps items that are not match-engine games or that belong to a different project from
        // the running one, and only those with a package name.
        items = items.FindAll(s => (((s.isMatchEngineGame) && (s.project != BadAssBot.ins.currentBotProject)) || (!s.isMatchEngineGame)) && s.packageName != string.Empty );

        isInit = true;

        if(AndroidPlugin.Core.IsAmazon()) {
            // Shrinks the bar to near-zero scale instead of deactivating it; isInit is already
            // set, so Init is not repeated.
            this.gameObject.transform.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
            return;
        }
    }

	void OnEnable () {

        if(! isInit) {
            this.Init();
        }

        if(AndroidPlugin.Core.IsAmazon()) {
            return;
        }

        button = this.GetComponent<Button>();
        // Clearing first stops repeated enables from stacking several click listeners.
        button.onClick.RemoveAllListeners();

        // On these result pages before level index 10 the children are hidden and no listener is
        // added, so a click does nothing.
        if(UIServerNix.main._currentPage == "YouWin" || UIServerNix.main._currentPage == "YouLose") {
            if(GameManager.Instance.currentLevelIdx < 10) {
                for(var i = 0; i < childrenGameObjects.Length; i++) {
                    if(childrenGameObjects[i].activeSelf) {
                        childrenGameObjects[i].SetActive(false);
                    }
                }
                return;
            }
        }

        for(var i = 0; i < childrenGameObjects.Length; i++) {
            if(!childrenGameObjects[i].activeSelf) {
                childrenGameObjects[i].SetActive(true);
            }
        }
    
        button.onClick.AddListener(() => OnClickMe());

        // Random.Range with ints excludes the upper bound, so any index from 0 to Count-1 can be
        // picked; the filtered list must not be empty.
        currentItem = items[UnityEngine.Random.Range(0, items.Count)];

        gameIcon.sprite = currentItem.icon;
        gameNameText.text = currentItem.gameName;

    }

    /// <summary>
    /// Waits 0.1 seconds, then deactivates the bar's GameObject.
    /// </summary>
    IEnumerator hideBottomBar() {
        yield return new WaitForSeconds(0.1f);
        this.gameObject.SetActive(false);
    }

    void OnClickMe()
    {
        if (AndroidPlugin.Core.IsAmazon())
        {
            return;
        }
        // The referrer query is already URL-encoded and names the current game as both medium and
        // campaign.
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + currentItem.packageName + "&referrer=utm_source%3DPauseScreen%26utm_medium%3DPause-" + this.currentGameName + "%26utm_campaign%3DPause-" + this.currentGameName + string.Empty);
    }
}
