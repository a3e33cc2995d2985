using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Cloud copy of the saved data. While enabled, every change of a DataBehaviour sends one blob
/// (format, then per behaviour its type name and its bytes) to PluginScript.saveDataForCloud, and
/// a blob coming back through PluginScript.CloudData is handed to each behaviour's sync.
/// </summary>
public class Cloud : MonoBehaviour {

	/// <summary>
	/// Saved data that takes part in the cloud copy.
	/// </summary>
	public abstract class DataBehaviour : MonoBehaviour {
		protected DataBehaviour() {
			PlayerPreference.InitFields(this);
		}
		public abstract int length();
		public abstract void fill(byte[] data, int index);
		/// <summary>Data from the cloud; it replaces local data only when newer.</summary>
		public abstract void sync(byte[] data, int index, int length, DataVersion exVersion);
		public abstract void register_onchange(Action onchange);
	}

	/// <summary>
	/// Format of the blob the data came in.
	/// </summary>
	public class DataVersion {
		public int format;
		public DataVersion(int format) { this.format = format; }
	}

	public const int FORMAT = 1;

	private static Cloud instance;
	/// <summary>
	/// The scene's Cloud, or a new one kept across scenes.
	/// </summary>
	public static Cloud I {
		get {
			if (instance == null) instance = FindObjectOfType<Cloud>();
			if (instance == null) {
				GameObject go = new GameObject("Cloud");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<Cloud>();
			}
			return instance;
		}
	}

	private List<DataBehaviour> registered = new List<DataBehaviour>();
	private PluginScript plugin;
	private bool dirty;

	void Awake() {
		instance = this;
	}

	void OnDisable() {
		if (plugin) plugin.CloudData -= OnData;
		plugin = null;
	}

	/// <summary>
	/// Listens to new behaviours and to the plug-in, then sends the blob once for the frame's changes.
	/// </summary>
	void LateUpdate() {
		if (plugin != PluginScript.Instance) {
			if (plugin) plugin.CloudData -= OnData;
			plugin = PluginScript.Instance;
			if (plugin) plugin.CloudData += OnData;
		}
		registered.RemoveAll(d => !d);
		foreach (DataBehaviour d in FindObjectsOfType<DataBehaviour>()) {
			if (registered.Contains(d)) continue;
			registered.Add(d);
			d.register_onchange(delegate() { dirty = true; });
		}
		if (dirty && plugin) {
			dirty = false;
			plugin.saveDataForCloud(Collect());
		}
	}

	/// <summary>
	/// The blob of every DataBehaviour's data.
	/// </summary>
	public byte[] Collect() {
		DataBehaviour[] all = FindObjectsOfType<DataBehaviour>();
		int size = 4;
		foreach (DataBehaviour d in all) size += 8 + Encoding.UTF8.GetByteCount(d.GetType().Name) + d.length();
		byte[] blob = new byte[size];
		int pos = Put(blob, 0, FORMAT);
		foreach (DataBehaviour d in all) {
			byte[] name = Encoding.UTF8.GetBytes(d.GetType().Name);
			int len = d.length();
			pos = Put(blob, pos, name.Length);
			Buffer.BlockCopy(name, 0, blob, pos, name.Length);
			pos = Put(blob, pos + name.Length, len);
			d.fill(blob, pos);
			pos += len;
		}
		return blob;
	}

	static int Put(byte[] b, int pos, int v) {
		Buffer.BlockCopy(BitConverter.GetBytes(v), 0, b, pos, 4);
		return pos + 4;
	}

	/// <summary>
	/// Hands each part of a blob to the behaviours of that type.
	/// </summary>
	void OnData(byte[] data) {
		if (data == null || data.Length < 4) return;
		DataVersion v = new DataVersion(BitConverter.ToInt32(data, 0));
		int pos = 4;
		while (pos + 8 <= data.Length) {
			int n = BitConverter.ToInt32(data, pos);
			string name = Encoding.UTF8.GetString(data, pos + 4, n);
			pos += 4 + n;
			int len = BitConverter.ToInt32(data, pos);
			pos += 4;
			foreach (DataBehaviour d in FindObjectsOfType<DataBehaviour>())
				if (d.GetType().Name == name) d.sync(data, pos, len, v);
			pos += len;
		}
	}
}
