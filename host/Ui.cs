using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the objects that the engine's scene files would hold: canvases, panels, texts, buttons and blank art.
/// </summary>
public static class Ui
{
	static Sprite blank;

	/// <summary>
	/// The blank placeholder for missing art.
	/// </summary>
	public static Sprite Blank {
		get {
			if (blank == null) blank = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
			return blank;
		}
	}

	public static GameObject Obj(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	/// <summary>
	/// A UI object: RectTransform under the parent.
	/// </summary>
	public static GameObject Rect(string name, Transform parent)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	/// <summary>
	/// The scene's "Canvas" of the screen's size.
	/// </summary>
	public static GameObject Canvas(string name = "Canvas")
	{
		GameObject go = Rect(name, null);
		((RectTransform)go.transform).sizeDelta = new Vector2(480, 800);
		go.AddComponent<Canvas>();
		go.AddComponent<CanvasScaler>().referenceResolution = new Vector2(480, 800);
		return go;
	}

	/// <summary>
	/// A page panel (CPanelNix) under the UI root.
	/// </summary>
	public static GameObject Panel(string name, Transform parent)
	{
		GameObject go = Rect(name, parent);
		go.AddComponent<Image>().sprite = Blank;
		go.AddComponent<GEAnim>();
		go.AddComponent<CPanelNix>();
		return go;
	}

	public static Text Text(string name, Transform parent, string text = "")
	{
		GameObject go = Rect(name, parent);
		Text t = go.AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static Image Image(string name, Transform parent)
	{
		Image i = Rect(name, parent).AddComponent<Image>();
		i.sprite = Blank;
		return i;
	}

	/// <summary>
	/// A button with a label and, when given, a persistent onClick call as the inspector sets it.
	/// </summary>
	public static Button Button(string name, Transform parent, Action onClick = null, string label = null)
	{
		GameObject go = Rect(name, parent);
		go.AddComponent<Image>().sprite = Blank;
		Button b = go.AddComponent<Button>();
		if (onClick != null) b.onClick.AddListener(() => onClick());
		if (label != null) Text("Text", go.transform, label);
		return b;
	}

	/// <summary>
	/// The UI page server with its pages: each "name:panel,panel".
	/// </summary>
	public static UIServerNix Pages(GameObject root, string defaultPage, params string[] pages)
	{
		UIServerNix s = root.AddComponent<UIServerNix>();
		s.defaultPage = defaultPage;
		s.pages = new UIServerNix.Page[0];
		AddPages(s, pages);
		return s;
	}

	/// <summary>
	/// Adds pages ("name:panel,panel") to the scene's UIServerNix before its Start reads them.
	/// </summary>
	public static void AddPages(UIServerNix ui, params string[] pages)
	{
		List<UIServerNix.Page> all = new List<UIServerNix.Page>(ui.pages);
		foreach (string page in pages) {
			string[] p = page.Split(':');
			all.Add(new UIServerNix.Page { name = p[0], panels = p[1].Length > 0 ? p[1].Split(',') : new string[0] });
		}
		ui.pages = all.ToArray();
	}

	/// <summary>
	/// The scene's main camera.
	/// </summary>
	public static Camera Camera()
	{
		GameObject go = Obj("Main Camera", null);
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0, 0, -10);
		Camera c = go.AddComponent<Camera>();
		c.orthographicSize = 5;
		return c;
	}
}
