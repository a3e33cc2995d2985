using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Switches between named pages, each a set of child CPanelNix panels, and shows or hides the ad
/// banner per scene and page.
/// </summary>
public class UIServerNix : MonoBehaviour {


  public static UIServerNix main;
  public string defaultPage;
  public Page[] pages;

  private string currentPage;
  private string previousPage;

  private Dictionary<string, CPanelNix> dPanels = new Dictionary<string, CPanelNix>();
  private Dictionary<string, Dictionary<string, bool>> dPages  = new Dictionary<string, Dictionary<string, bool>>();

	public string goBackToPage = string.Empty;


	// Indique si on se trouve sur la page d'accueil
  public bool isDefaultPage {
    get {
      return currentPage == defaultPage; 
    }
  }

  public string _currentPage{
    get{
      return currentPage;
    }
  }


  void Start () {

    ArraysConvertation();

    // On s'assure que tous les pannels de la scene sont désactivés
    foreach( string p in dPanels.Keys ) {
      dPanels[p].gameObject.SetActive(false);
    }

    // Puis on affiche la page d'accueil
    ShowPage(defaultPage);
  }

  void Awake() {
    // Set in Awake so other scripts can reach main before any Start runs.
    UIServerNix.main = this;
  }

  // Convertit les tableaux en dictionnaires
  // pour améliorer les performances
  private void ArraysConvertation() {

    // Convertit la liste des pannels
    foreach( CPanelNix p in GetComponentsInChildren<CPanelNix>(true) ) {
      // Panels are keyed by GameObject name, so two panels with the same name make Add throw.
      dPanels.Add(p.name, p);
    }

    // Convertit la liste des pages
    foreach( Page page in pages ) {
      Dictionary<string, bool> pagePanels = new Dictionary<string, bool>();
      for ( int i=0; i<page.panels.Length; i++ ) {
        // A panel name prefixed with "?" marks a panel the page leaves in whatever state it
        // already has.
        pagePanels.Add(page.panels[i], true);
      }
      dPages.Add(page.name, pagePanels);
    }

  }


	public void ShowPage (string p, string goBackToPageAfter){
		// Stored before showing, so it is set even when the switch is deferred or the page is
		// already current.
		goBackToPage = goBackToPageAfter;
		ShowPage (p);
	}

public void ShowPage(string p){

  // These pages run the daily limit check on every request, including repeated or deferred ones.
  if(p == "Shop" || p == "BuyCoins" ||  p == "BuyLives")
  { 
    Prefs.Instance.check_LimitPerDay();
  }

  // Main2 scenes keep the banner except on the tutorial and shop; Menu shows it only on Quit;
  // every other scene hides it.
  if (Application.loadedLevelName == "Main2" || Application.loadedLevelName == "Main2Easter2016") {
    if (p == "TutorialPopup" || p == "Shop") {
      PluginScript.Instance.hidePub (0);
      Debug.Log ("hide pub");
    } else {
      if (GlobalManager.Instance.RemoveAds) {
        Debug.LogError ("UI SANS PUB !!!");
      } else {
        PluginScript.Instance.showPub (0);
      }
      Debug.Log ("show pub");
    }
  } else if (Application.loadedLevelName == "Menu") {
    if (p == "Quit") {
      if (GlobalManager.Instance.RemoveAds) {
        Debug.LogError ("UI SANS PUB !!!");
      } else {
        PluginScript.Instance.showPub (0);
      }
      Debug.Log ("show pub");
    } else {
      PluginScript.Instance.hidePub (0);
      Debug.Log ("hide pub");
    }
  } else {
    PluginScript.Instance.hidePub (0);
    Debug.Log ("hide pub");
  }
	Debug.LogWarning("ShowPage : "+p+" | currentPage : "+currentPage+" | goBackToPage : "+goBackToPage);

  // If any active panel is still animating, the switch is retried every 0.1 s until all animations
  // end.
  foreach (CPanelNix c in GetComponentsInChildren<CPanelNix>(true)) {
    if (c.GetComponent<GEAnim>() && c.isActiveAndEnabled && c.GetComponent<GEAnim>().IsAnimating()) {
      StartCoroutine(waitForRetryShowPage(p));
      return;
    }
  }

  // Unpausing happens before the same-page check, so it applies even when the page does not
  // change.
  if (p == "GameUI" || p == "Empty") {
    GlobalManager.Instance.SetPause(false);
  }

  // On empêche au UI de changer 2x la même page (ca ne sert à rien et il y a des petits gliches visuels)
  if ( currentPage == p ) return;

  // On sauvegarde la page actuelle et la page à venir
  previousPage = currentPage;
  currentPage = p;

  // On affiche la nouvelle page
  foreach( string name in dPanels.Keys ) {
    if ( dPanels[name] != null ) {
      // Panels marked with "?" on the target page are neither stopped nor toggled.
      if(dPages[p].ContainsKey("?"+name)) continue;
      dPanels[name].StopAllCoroutines();
      // Each panel is shown only if the page lists it, so switching hides everything else.
      dPanels[name].SetActive( dPages[p].ContainsKey(name) );
    }
  }

}

  IEnumerator waitForRetryShowPage(string p){
    yield return new WaitForSeconds(0.1f);
    ShowPage(p);
  }

  // Affiche des pannels par dessus la page courante
  public void ShowPageOver (string p) {

    foreach( string name in dPanels.Keys ) {
      if(dPages[p].ContainsKey("?"+name)) continue;
      if (dPages[p].ContainsKey(name)) dPanels[name].SetActive(true);
    }

  }

  public void HidePageOver (string p) {

    foreach( string name in dPanels.Keys ) {
      if(dPages[p].ContainsKey("?"+name)) continue;
      if (dPages[p].ContainsKey(name)) dPanels[name].SetActive(false);
    }
  }

  // Cache une page
  public void HidePage(string p) {
		Debug.LogWarning("HidePage : "+p);
    if (p != "GameUI") GlobalManager.Instance.SetPause(false);
    // currentPage becomes p even though panels only restart their animation; no panel is switched
    // on or off here.
    if ( currentPage == p ) return;

    // On sauvegarde la page actuelle et la page à venir
    previousPage = currentPage;
    currentPage = p;

    // On affiche la nouvelle page
    foreach( string name in dPanels.Keys ) {
      if(dPages[p].ContainsKey("?"+name)) continue;
      dPanels[name].restartAnim(false);
    }
  }
  
  // Cache tout les pannels sans exceptions
  public void HideAll() {
    foreach( string name in dPanels.Keys ) {
      dPanels[name].SetActive(false);
    }
  }

  // Affiche la page précédente
  public void ShowPreviousPage() {
    // Only one step is remembered, so calling this twice in a row swaps back and forth between two
    // pages.
    ShowPage(previousPage);
  }

  public void SetPause(bool p) {
    print("PAUSE : "+p);
    if ( GameManager.Instance != null ) {
      GameManager.Instance.canMoveChip = !p;
    }
  }

  [System.Serializable]
  public struct Page {
    public string name;
    public string[] panels;
  }
}
