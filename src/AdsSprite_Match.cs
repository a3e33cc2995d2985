/*
 * Sizes and anchors a UI element so it reserves room for a native ad slot, taken from
 * PluginScript.Instance.listAds at indexPubPluginScript, whose type and position drive every
 * decision. When ads are off, enabling deactivates the object and stops there. Otherwise it can
 * show the ad, then converts the ad's base size into canvas units and writes it to the
 * RectTransform and LayoutElement for each axis chosen for resizing. Pivot and anchors move to the
 * edge or centre that matches the ad position, and the element is snapped onto that anchor. On
 * disable the ad is hidden again when autoPub is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using AndroidPlugin;


/// <summary>
/// Ads Sprite Class
/// </summary>
[ExecuteInEditMode]
public class AdsSprite_Match : MonoBehaviour {
	/// <summary>
	/// Taken from this object in OnEnable when left unassigned; the LayoutElement is added if none
	/// exists.
	/// </summary>
	public RectTransform rectTr ;
	public LayoutElement layoutElement ;
	/// <summary>
	/// Must be set: the reference height of its CanvasScaler converts screen pixels into canvas
	/// units.
	/// </summary>
	public Canvas canvas ;

	/// <summary>
	/// When set, OnEnable writes the ad height into sizeDelta and the LayoutElement heights, and
	/// moves the vertical pivot and anchors.
	/// </summary>
	public bool resizeHeight = false ;
	/// <summary>
	/// Extra height added to sizeDelta only; the LayoutElement heights leave it out.
	/// </summary>
	public float margeHeight = 0f ;
	public bool resizeWidth = false ;
	public float margeWidth = 0f ;
	/// <summary>
	/// Padding in pixels added to the ad size before canvas scaling: once on an axis where the ad
	/// sits at a screen edge, twice where it is centred on that axis.
	/// </summary>
	public int margin = 10 ;

	/// <summary>
	/// When true, enabling shows the ad at indexPubPluginScript and disabling hides it.
	/// </summary>
	public bool autoPub = false ;
	/// <summary>
	/// -1 stops the show and hide calls, but position and type still index listAds with it, so
	/// OnEnable needs a valid index whenever ads are on.
	/// </summary>
	public int indexPubPluginScript = -1 ;



	/// <summary>
	/// Both read the ad entry on every access, so they follow any later change to listAds.
	/// </summary>
	public PluginProps.AdUserPos position { get{return PluginScript.Instance.listAds[indexPubPluginScript].position ;} }
	public PluginProps.AdUserType type { get{ return PluginScript.Instance.listAds[indexPubPluginScript].type;} }


	/// <summary>
	/// Hide Publicity, when script disabled
	/// </summary>
	public void OnDisable(){
		// Unlike OnEnable, this accepts a missing PluginScript.Instance.
		if (autoPub && indexPubPluginScript != -1 && PluginScript.Instance)
		{
			PluginScript.Instance.hidePub (indexPubPluginScript) ;
		}
	}

	/// <summary>
	/// Initialise / Resize Sprite and show Publicity, when script enabled
	/// </summary>
	public void OnEnable(){

		// Without ads the object is deactivated and left unsized.
		if(!PluginScript.Instance.pub){
			this.gameObject.SetActive(false) ;
			return ;
		}
		else if (autoPub && indexPubPluginScript != -1)
		{
			PluginScript.Instance.showPub (indexPubPluginScript) ;
		}

		// Base ad size at 160 dpi: SQUARE is 300x250; otherwise 1024x90 on tablets and 320x50
		// elsewhere.
		float adWidth = (type == PluginProps.AdUserType.SQUARE) ? (300):((Utils.isTablet)?(1024):(320)) ;
		float adHeight = (type == PluginProps.AdUserType.SQUARE) ? (250):((Utils.isTablet)?(90):(50)) ;
		float tmpDpiX, tmpDpiY ;

		
		if(rectTr == null ){
			rectTr = this.GetComponent<RectTransform>() ;
		}
		
		if(layoutElement == null ){
			layoutElement = this.GetComponent<LayoutElement>() ;
		}
		if(layoutElement == null ){
			layoutElement = this.gameObject.AddComponent<LayoutElement>() ;
		}


		// Screen pixels per canvas unit: Screen.height 1920 with a reference height of 960 gives
		// 2.
		float tmpScale = (float)Screen.height / canvas.GetComponent<CanvasScaler>().referenceResolution.y ;
		tmpDpiY = (Screen.dpi == 0 ) ? 160f : Screen.dpi ;
		tmpDpiX = (Screen.dpi == 0 ) ? 160f : Screen.dpi ;
		
		tmpDpiY = Core.dpi(160f) ;
		tmpDpiX = Core.dpi(160f) ;
		// Scales to pixels: a phone banner with Core.dpi returning 320 becomes 320*320/160 = 640
		// wide and 50*320/160 = 100 high.
		float dpiWidth = adWidth * tmpDpiX / 160f ;
		float dpiHeight = adHeight * tmpDpiY / 160f ;



		// A BOTTOM banner from the example becomes 110 high here and 660 wide in the next switch;
		// any other position adds no margin.
		switch(position){
		case PluginProps.AdUserPos.TOPLEFT:
		case PluginProps.AdUserPos.TOPRIGHT:
		case PluginProps.AdUserPos.BOTTOMLEFT:
		case PluginProps.AdUserPos.BOTTOMRIGHT:
		case PluginProps.AdUserPos.TOP:
		case PluginProps.AdUserPos.BOTTOM:
			dpiHeight += margin ; break ;
		case PluginProps.AdUserPos.LEFT:
		case PluginProps.AdUserPos.RIGHT:
		case PluginProps.AdUserPos.CENTER:
			dpiHeight += margin * 2 ; break ;
		}
		switch(position){
		case PluginProps.AdUserPos.TOPLEFT:
		case PluginProps.AdUserPos.TOPRIGHT:
		case PluginProps.AdUserPos.BOTTOMLEFT:
		case PluginProps.AdUserPos.BOTTOMRIGHT:
		case PluginProps.AdUserPos.LEFT:
		case PluginProps.AdUserPos.RIGHT:
			dpiWidth += margin ; break ;
		case PluginProps.AdUserPos.TOP:
		case PluginProps.AdUserPos.BOTTOM:
		case PluginProps.AdUserPos.CENTER:
			dpiWidth += margin * 2 ; break ;
		}





		// Dividing by tmpScale turns pixels into canvas units, for example 110 / 2 = 55 high. Each
		// axis keeps the other axis's current sizeDelta value.
		if(resizeHeight){
			rectTr.sizeDelta = new Vector2 (rectTr.sizeDelta.x, dpiHeight / tmpScale + margeHeight) ;
			layoutElement.minHeight = dpiHeight / tmpScale ;
			layoutElement.preferredHeight = dpiHeight / tmpScale ;
		}
		if(resizeWidth){
			rectTr.sizeDelta = new Vector2 (dpiWidth / tmpScale + margeWidth, rectTr.sizeDelta.y) ;
			layoutElement.minWidth = dpiWidth / tmpScale ;
			layoutElement.preferredWidth = dpiWidth / tmpScale ;
		}



		// Per resized axis, the pivot and both anchors get the same value (0 left or bottom, 0.5
		// centre, 1 top or right), so the element grows away from that edge; an axis that is not
		// resized keeps its values.
		switch(position){
		case PluginProps.AdUserPos.TOPLEFT:
			if(resizeHeight){
				rectTr.pivot = new Vector2(rectTr.pivot.x, 1f) ;
				rectTr.anchorMin = new Vector2(rectTr.anchorMin.x, 1f) ;
				rectTr.anchorMax = new Vector2(rectTr.anchorMax.x, 1f) ;
			}
			if(resizeWidth){
				rectTr.pivot = new Vector2(0, rectTr.pivot.y) ;
				rectTr.anchorMin = new Vector2(0, rectTr.anchorMin.y) ;
				rectTr.anchorMax = new Vector2(0, rectTr.anchorMax.y) ;
			}
			break ;
		case PluginProps.AdUserPos.TOP:
			if(resizeHeight){
				rectTr.pivot = new Vector2(rectTr.pivot.x, 1f) ;
				rectTr.anchorMin = new Vector2(rectTr.anchorMin.x, 1f) ;
				rectTr.anchorMax = new Vector2(rectTr.anchorMax.x, 1f) ;
			}
			if(resizeWidth){
				rectTr.pivot = new Vector2(0.5f, rectTr.pivot.y) ;
				rectTr.anchorMin = new Vector2(0.5f, rectTr.anchorMin.y) ;
				rectTr.anchorMax = new Vector2(0.5f, rectTr.anchorMax.y) ;
			}
			break ;
		case PluginProps.AdUserPos.TOPRIGHT:
			if(resizeHeight){
				rectTr.pivot = new Vector2(rectTr.pivot.x, 1f) ;
				rectTr.anchorMin = new Vector2(rectTr.anchorMin.x, 1f) ;
				rectTr.anchorMax = new Vector2(rectTr.anchorMax.x, 1f) ;
			}
			if(resizeWidth){
				rectTr.pivot = new Vector2(1f, rectTr.pivot.y) ;
				rectTr.anchorMin = new Vector2(1f, rectTr.anchorMin.y) ;
				rectTr.anchorMax = new Vector2(1f, rectTr.anchorMax.y) ;
			}
			break ;
		case PluginProps.AdUserPos.LEFT:
			if(resizeHeight){
				rectTr.pivot = new Vector2(rectTr.pivot.x, 0.5f) ;
				rectTr.anchorMin = new Vector2(rectTr.anchorMin.x, 0.5f) ;
				rectTr.anchorMax = new Vector2(rectTr.anchorMax.x, 0.5f) ;
			}
			if(resizeWidth){
				rectTr.pivot = new Vector2(0f, rectTr.pivot.y) ;
				rectTr.anchorMin = new Vector2(0f, rectTr.anchorMin.y) ;
				rectTr.anchorMax = new Vector2(0f, rectTr.anchorMax.y) ;
			}
			break ;
		case PluginProps.AdUserPos.CENTER:
			if(resizeHeight){
				rectTr.pivot = new Vector2(rectTr.pivot.x, 0.5f) ;
				rectTr.anchorMin = new Vector2(rectTr.anchorMin.x, 0.5f) ;
				rectTr.anchorMax = new Vector2(rectTr.anchorMax.x, 0.5f) ;
			}
			if(resizeWidth){
				rectTr.pivot = new Vector2(0.5f, rectTr.pivot.y) ;
				rectTr.anchorMin = new Vector2(0.5f, rectTr.anchorMin.y) ;
				rectTr.anchorMax = new Vector2(0.5f, rectTr.anchorMax.y) ;
			}
			break ;
		case PluginProps.AdUserPos.RIGHT:
			if(resizeHeight){
				rectTr.pivot = new Vector2(rectTr.pivot.x, 0.5f) ;
				rectTr.anchorMin = new Vector2(rectTr.anchorMin.x, 0.5f) ;
				rectTr.anchorMax = new Vector2(rectTr.anchorMax.x, 0.5f) ;
			}
			if(resizeWidth){
				rectTr.pivot = new Vector2(1f, rectTr.pivot.y) ;
				rectTr.anchorMin = new Vector2(1f, rectTr.anchorMin.y) ;
				rectTr.anchorMax = new Vector2(1f, rectTr.anchorMax.y) ;
			}
			break ;
		case PluginProps.AdUserPos.BOTTOMLEFT:
			if(resizeHeight){
				rectTr.pivot = new Vector2(rectTr.pivot.x, 0f) ;
				rectTr.anchorMin = new Vector2(rectTr.anchorMin.x, 0f) ;
				rectTr.anchorMax = new Vector2(rectTr.anchorMax.x, 0f) ;
			}
			if(resizeWidth){
				rectTr.pivot = new Vector2(0f, rectTr.pivot.y) ;
				rectTr.anchorMin = new Vector2(0f, rectTr.anchorMin.y) ;
				rectTr.anchorMax = new Vector2(0f, rectTr.anchorMax.y) ;
			}
			break ;
		case PluginProps.AdUserPos.BOTTOM:
			if(resizeHeight){
				rectTr.pivot = new Vector2(rectTr.pivot.x, 0f) ;
				rectTr.anchorMin = new Vector2(rectTr.anchorMin.x, 0f) ;
				rectTr.anchorMax = new Vector2(rectTr.anchorMax.x, 0f) ;
			}
			if(resizeWidth){
				rectTr.pivot = new Vector2(0.5f, rectTr.pivot.y) ;
				rectTr.anchorMin = new Vector2(0.5f, rectTr.anchorMin.y) ;
				rectTr.anchorMax = new Vector2(0.5f, rectTr.anchorMax.y) ;
			}
			break ;
		case PluginProps.AdUserPos.BOTTOMRIGHT:
			if(resizeHeight){
				rectTr.pivot = new Vector2(rectTr.pivot.x, 0f) ;
				rectTr.anchorMin = new Vector2(rectTr.anchorMin.x, 0f) ;
				rectTr.anchorMax = new Vector2(rectTr.anchorMax.x, 0f) ;
			}
			if(resizeWidth){
				rectTr.pivot = new Vector2(1f, rectTr.pivot.y) ;
				rectTr.anchorMin = new Vector2(1f, rectTr.anchorMin.y) ;
				rectTr.anchorMax = new Vector2(1f, rectTr.anchorMax.y) ;
			}
			break ;
		}
		// With the pivot on the anchor, a zero offset puts the element flush against the chosen
		// edge or centre.
		rectTr.anchoredPosition = Vector2.zero ;
	}
}
