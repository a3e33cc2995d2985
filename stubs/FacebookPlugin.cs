// Stand-in for the Facebook plug-in wrapper (FacebookPlugin and its callback types): a local sign-in that
// always succeeds, invites answered as sent, the user's own submitted score and the friends set in `friends`
// as the app scores, and blank profile pictures. Callbacks are called at once.
using System.Collections.Generic;
using UnityEngine;

public class FacebookAction
{
	public delegate void ErrorCallack(string error);
}

public class Login : FacebookAction
{
	public delegate void LoginSuccess(string userId);
}

public class InviteFriends : FacebookAction
{
	public delegate void InviteFriendsSuccess(string result);
}

public class GetAllAppScore : FacebookAction
{
	public delegate void GetAllAppScoreSuccess(string[] ids, string[] names, int[] scores);
}

public class SubmitScore : FacebookAction
{
	public delegate void SubmitScoreSuccess(string result);
}

public class GetPicture : FacebookAction
{
	public delegate void GetPictureSuccess(string id, string url, Texture2D picture);
}

public class FacebookPlugin : MonoBehaviour
{
	static FacebookPlugin instance;

	public static FacebookPlugin Instance {
		get {
			if (instance == null) {
				GameObject go = new GameObject("FacebookPlugin");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<FacebookPlugin>();
			}
			return instance;
		}
	}

	public bool isConnected;
	public string UserID = "";
	public string UserName = "Me";
	/// <summary>The score last submitted, kept as the app's score for the user.</summary>
	public int score;
	/// <summary>Setting: the friends who play the game, "id:name:score" items separated by commas.</summary>
	public string friends = "";

	void Log(string s) { Debug.Log("[FacebookPlugin] " + s); }

	public void Login(Login.LoginSuccess success, FacebookAction.ErrorCallack fail)
	{
		Log("Login");
		isConnected = true;
		UserID = "local-user";
		success(UserID);
	}

	public void Logout()
	{
		Log("Logout");
		isConnected = false;
		UserID = "";
	}

	public void inviteFriends(string title, string message, InviteFriends.InviteFriendsSuccess success, FacebookAction.ErrorCallack fail)
	{
		Log("inviteFriends " + title + " " + message);
		success("{\"request\":\"sent\"}");
	}

	public void getAllAppScore(GetAllAppScore.GetAllAppScoreSuccess success, FacebookAction.ErrorCallack fail)
	{
		Log("getAllAppScore");
		if (!isConnected) {
			fail("not connected");
			return;
		}
		List<string> ids = new List<string> { UserID }, names = new List<string> { UserName };
		List<int> scores = new List<int> { score };
		foreach (string f in friends.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries)) {
			string[] p = f.Split(':');
			ids.Add(p[0]); names.Add(p[1]); scores.Add(int.Parse(p[2]));
		}
		success(ids.ToArray(), names.ToArray(), scores.ToArray());
	}

	public void submitScore(int value, SubmitScore.SubmitScoreSuccess success, FacebookAction.ErrorCallack fail)
	{
		Log("submitScore " + value);
		if (!isConnected) {
			fail("not connected");
			return;
		}
		score = value;
		success("" + value);
	}

	public void getPicture(string id, GetPicture.GetPictureSuccess success, FacebookAction.ErrorCallack fail)
	{
		Log("getPicture " + id);
		success(id, "", new Texture2D(50, 50));
	}
}
