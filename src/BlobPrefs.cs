/*
 * Packs a version counter, the levels string and a second level string into one byte block for
 * cloud storage, and reads that block back. The layout is the counter, a newline, the levels text,
 * "#####", then the second string. length() and fill() build the same string, so a caller can size
 * its buffer before filling it. sync() adopts remote values only when the remote counter is higher
 * than the local one.
 */
using System;
using System.Text;

using UnityEngine;
public class BlobPrefs : Prefs{
	#region Script Instance

	public static BlobPrefs BlobInstance
	{
		get
		{
			return (BlobPrefs) Prefs.Instance;		
		}
	}
	#endregion
	public BlobPrefs() : base () {}
    public PlayerPreference countEndGame;
    public PlayerPreference blobCollected;
    public PlayerPreference score5000;
    public PlayerPreference score10000;
    public PlayerPreference score15000;
	public PlayerPreferenceString levelseaster2016;
	public PlayerPreference lastMaxLevelseaster2016;

	private string stringtosave{
		get{
			// Example: counter 7, levels "a\nb" and second string "c" give "7\na\nb#####c".
			return CounterCloudVersion.val
				+ "\n" + levels.val
					+ "#####"
					+ levelseaster2016.val;
		}
	}
	public override int length(){
		return GetBytes (stringtosave).Length;
	}
	/// <summary>
	/// Writes length() bytes starting at index, so b needs that much room after index.
	/// </summary>
	public override void fill(byte[] b, int index){
		string str = stringtosave;
		Debug.Log ("to cloud : " + str);
		byte[] data = GetBytes (str);
		foreach (byte d in data) {
			b [index++] = d;
		}
	}

	public override void sync (byte[] data, int index, int dataLength, Cloud.DataVersion exVersion){
		if (data == null)
			return;
		string str = GetString(data,index,dataLength);

		Debug.Log ("from cloud : " + str);
		
		string[] parts = str.Split (new string[]{ "#####" }, StringSplitOptions.None);
		
		string[] parts0 = parts[0].Split ("\n".ToCharArray ());
		int cnt = 0;
		// If the counter cannot be parsed, nothing local is changed.
		if (!int.TryParse (parts0 [0], out cnt)) {
			return;
		}
		// An equal counter counts as not newer, so local data wins ties.
		if (cnt > getCounterCloudVersion())
		{
			StringBuilder sb = new StringBuilder ();
			// Rebuilds the levels text without empty lines, so "7\na\n\nb" gives "a\nb".
			for (int i = 1; i<parts0.Length; ++i) {
				if(parts0[i]!=string.Empty){
					if(sb.Length>0){
						sb.Append("\n");
					}
					sb.Append(parts0[i]);
				}
			}
			levels.val = sb.ToString ();
			Debug.Log("sb.ToString() = " + sb.ToString());
			if(parts.Length >1){
				levelseaster2016.val = parts[1];
				Debug.Log("parts[1]= " + parts[1]);
			}
			
			
			// The counter is stored after the values, and then the level prefs are reloaded from
			// them.
			CounterCloudVersion.val = cnt;
			GamePrefs.Instance.loadLevelsPref();
		}
	}

	public override void register_onchange(Action onchange){
		
		levels.onchange += delegate(string s) {
			onchange();
		};
		levelseaster2016.onchange += delegate(string s2) {
			onchange();
		};
	}
}
