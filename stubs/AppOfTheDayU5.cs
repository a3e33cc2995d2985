// Stand-in for the promotion service (AppOfTheDayU5): its picture is a blank texture, ready at once;
// Clicked opens the promoted app's store page.
using System;
using UnityEngine;

public class AppOfTheDayU5 : MonoBehaviour
{
	static AppOfTheDayU5 instance;

	public static AppOfTheDayU5 Instance {
		get {
			if (instance == null) {
				GameObject go = new GameObject("AppOfTheDayU5");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<AppOfTheDayU5>();
				instance.texture = new Texture2D(128, 128);
			}
			return instance;
		}
	}

	public string url = "https://play.google.com/store/apps/details?id=com.example.appoftheday";
	public Texture texture;
	public event Action<Texture> onloaded;

	/// <summary>Adds the callback; it is called at once when the picture is already there.</summary>
	public void addOnLoaded(Action<Texture> callback)
	{
		onloaded += callback;
		if (texture != null)
			callback(texture);
	}

	public void Clicked()
	{
		Debug.Log("[AppOfTheDayU5] Clicked " + url);
		Application.OpenURL(url);
	}
}
