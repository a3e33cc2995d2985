/*
 * A scene singleton that stores an engine type and a skin type, with checks that combine the two.
 * Instance finds the first GameTypeManager in the scene on first use and caches it. Awake destroys
 * any copy that is not the cached one, and keeps a root-level instance alive across scene loads.
 */
using UnityEngine;

public class GameTypeManager : MonoBehaviour {

	public enum GameEngineType
	{
		Match,
		Link,
		Slide,
		Same
	}
	public enum GameSkinType
	{
		Normal,
		Valentine,
		Holiday,
		StPatrick,
		Halloween,
		Easter,
		Fruits,
		BlobPartyEaster2016,
		IceMatch,
	}
	
	public GameEngineType _type;
	public GameSkinType _skintype;

	public bool isLinkGame()
	{
		return _type == GameEngineType.Link;
	}
	
	public bool isMatchGame()
	{
		return _type == GameEngineType.Match;
	}
	public bool IsSlide
	{
		get{return _type == GameEngineType.Slide;}
	}
	public bool IsIceMatch
	{
		get{return _type == GameEngineType.Match && _skintype==GameSkinType.IceMatch;}
	}
	
	public bool IsSame
	{
		get{return _type == GameEngineType.Same;}
	}
	public bool IsBlobPartyEaster2016
	{
		get{
			// Reads the singleton's fields rather than this object's, so the answer is the same
			// whichever instance is asked.
			return GameTypeManager.Instance.isMatchGame() && Instance._skintype==GameSkinType.BlobPartyEaster2016;
		}
	}
	
	#region Script Instance
		
	private static GameTypeManager instance;
	public static GameTypeManager Instance
	{
		get
		{
			if (instance==null)
			{
				instance = GameObject.FindObjectOfType (typeof(GameTypeManager)) as GameTypeManager;		
			}
			return instance;
		}
	}
	
	void Awake()
	{
		if (Instance != this)  
		{
			Destroy(this.gameObject);
			Destroy(this);
			return;
		}
		// DontDestroyOnLoad only applies to root objects, so a parented instance is not kept.
		if (transform.parent==null)
		{                       
			DontDestroyOnLoad(this);
		}
	}
	
	#endregion
}
