using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part for the game: the build's options, the frame loop and the typed commands.
/// </summary>
public static class GameHost
{
	/// <summary>
	/// The build's settings: GameTypeManager's inspector values, the random seed and the prefs file.
	/// </summary>
	public class Options
	{
		public GameTypeManager.GameEngineType type = GameTypeManager.GameEngineType.Match;
		public GameTypeManager.GameSkinType skin = GameTypeManager.GameSkinType.Normal;
		public int seed = 1;
		public string prefs = "game.prefs";
		public string scene;
		/// <summary>File where the plug-in stand-in keeps the cloud copy across runs.</summary>
		public string cloud;

		public static Options Parse(string[] args)
		{
			Options o = new Options();
			for (int i = 0; i + 1 < args.Length; i += 2) {
				string v = args[i + 1];
				switch (args[i]) {
				case "--type": o.type = (GameTypeManager.GameEngineType)Enum.Parse(typeof(GameTypeManager.GameEngineType), v, true); break;
				case "--skin": o.skin = (GameTypeManager.GameSkinType)Enum.Parse(typeof(GameTypeManager.GameSkinType), v, true); break;
				case "--seed": o.seed = int.Parse(v); break;
				case "--prefs": o.prefs = v; break;
				case "--scene": o.scene = v; break;
				case "--amazon": AndroidPlugin.Core.Amazon = bool.Parse(v); break;
				case "--cloud": o.cloud = v; break;
				default: throw new ArgumentException("unknown option " + args[i]);
				}
			}
			return o;
		}
	}

	public static Options options;

	/// <summary>
	/// Resets the engine, registers the scenes and loads the launch scene (or the one asked for).
	/// </summary>
	public static void Start(Options o)
	{
		options = o;
		EngineHost.Reset(o.prefs);
		UnityEngine.Random.InitState(o.seed);
		Scenes.Register();
		if (o.scene != null) Application.LoadLevel(o.scene);
		else Application.LoadLevel(0);
		EngineHost.Step();
		EngineHost.Step();
	}

	public static void Stop()
	{
		PlayerPrefs.Save();
		byte[] kept;
		if (options.cloud != null && AndroidPlugin.GameServices.AppState.Data.TryGetValue(0, out kept)) System.IO.File.WriteAllBytes(options.cloud, kept);
	}

	/// <summary>
	/// Runs one typed command and returns what it prints; null ends the run.
	/// </summary>
	public static string Do(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		string answer = "";
		switch (w[0]) {
		case "quit": return null;
		case "click": answer = Click(line.Trim().Substring(6).Trim()); break;
		case "tap": Input.SetMouse(Slot(w), true); EngineHost.Step(); Input.SetMouse(Slot(w), false); break;
		case "press": case "move": Input.SetMouse(Slot(w), true); break;
		case "release": Input.SetMouse(Input.mousePosition, false); break;
		case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); break;
		case "wait": EngineHost.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); return "";
		case "screen": return ScreenText();
		case "set": answer = Set(w); break;
		case "call": answer = CallMethod(w); break;
		case "get": return Get(w);
		case "ads": answer = Ads(w[1]); break;
		case "cloud": answer = Cloud(); break;
		default: return "unknown command " + w[0];
		}
		EngineHost.Step();
		return answer;
	}

	/// <summary>
	/// The screen position of board slot X,Y.
	/// </summary>
	static Vector3 Slot(string[] w)
	{
		GameObject s = GameObject.Find("Slot_" + w[1] + "x" + w[2]);
		if (s == null) return new Vector3(-1, -1, 0);
		return Camera.main.WorldToScreenPoint(s.transform.position);
	}

	/// <summary>
	/// Presses the Button on the active object named NAME (or at path NAME).
	/// </summary>
	static string Click(string name)
	{
		foreach (GameObject go in Active())
			if (go.name == name || PathOf(go).EndsWith("/" + name) || PathOf(go) == name) {
				Button b = go.GetComponent<Button>();
				if (b == null) continue;
				if (!b.interactable) return "button " + name + " is not interactable";
				b.Press();
				return "";
			}
		return "no active button " + name;
	}

	/// <summary>
	/// Sets a component's field as the engine's inspector would, else its public property (as a drag sets a
	/// ScrollRect's position): set OBJECT COMPONENT MEMBER VALUE.
	/// </summary>
	static string Set(string[] w)
	{
		if (w.Length < 5) return "usage: set OBJECT COMPONENT MEMBER VALUE";
		Component c = Find(w);
		if (c == null) return "no " + w[2] + " on " + w[1];
		FieldInfo f = c.GetType().GetField(w[3], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		PropertyInfo p = f == null ? c.GetType().GetProperty(w[3]) : null;
		if (f == null && p == null) return "no member " + w[3];
		Type t = f != null ? f.FieldType : p.PropertyType;
		object v = t.IsEnum ? Enum.Parse(t, w[4]) : Convert.ChangeType(w[4], t, CultureInfo.InvariantCulture);
		if (f != null) f.SetValue(c, v); else p.SetValue(c, v);
		return "";
	}

	/// <summary>
	/// The first component of type COMPONENT on an object named OBJECT (w[1], w[2]), or null.
	/// </summary>
	static Component Find(string[] w)
	{
		return EngineHost.All().Where(g => g.name == w[1]).Select(g => g.GetComponents<Component>().FirstOrDefault(k => k.GetType().Name == w[2])).FirstOrDefault(c => c != null);
	}

	/// <summary>
	/// Calls a component's public method as an inspector event would: call OBJECT COMPONENT METHOD [ARG...].
	/// </summary>
	static string CallMethod(string[] w)
	{
		if (w.Length < 4) return "usage: call OBJECT COMPONENT METHOD [ARG...]";
		string[] a = w.Skip(4).ToArray();
		Component c = Find(w);
		if (c == null) return "no " + w[2] + " on " + w[1];
		MethodInfo m = c.GetType().GetMethods().FirstOrDefault(k => k.Name == w[3] && k.GetParameters().Length == a.Length);
		if (m == null) return "no method " + w[3] + " with " + a.Length + " arguments";
		if (c is PluginScript && m.Name.StartsWith("transaction")) return "purchases are answered by the billing stand-in only";
		ParameterInfo[] ps = m.GetParameters();
		object r = m.Invoke(c, ps.Select((p, i) => a[i] == "null" ? null : p.ParameterType == typeof(GameObject) ? GameObject.Find(a[i]) : p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, a[i]) : Convert.ChangeType(a[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
		return m.ReturnType == typeof(void) ? "" : "-> " + r;
	}

	/// <summary>
	/// The plug-in hands back the cloud copy kept in the --cloud file (as after signing in).
	/// </summary>
	static string Cloud()
	{
		if (options.cloud == null || !System.IO.File.Exists(options.cloud)) return "no cloud copy";
		PluginScript.Instance.DataCloud(Convert.ToBase64String(System.IO.File.ReadAllBytes(options.cloud)));
		return "";
	}

	/// <summary>
	/// The ad service's next answer (Finished, Skipped, Failed), its videos on or off, or "mediation": a VideoReward joins.
	/// </summary>
	static string Ads(string a)
	{
		if (a == "on" || a == "off") UnityEngine.Advertisements.Advertisement.Ready = a == "on";
		else if (a == "mediation") UnityEngine.Object.DontDestroyOnLoad(new GameObject("VideoReward").AddComponent<VideoReward>().gameObject);
		else UnityEngine.Advertisements.Advertisement.NextResult = (UnityEngine.Advertisements.ShowResult)Enum.Parse(typeof(UnityEngine.Advertisements.ShowResult), a, true);
		return "";
	}

	/// <summary>
	/// Prints a component's field or property: get OBJECT COMPONENT MEMBER.
	/// </summary>
	static string Get(string[] w)
	{
		if (w.Length < 4) return "usage: get OBJECT COMPONENT MEMBER";
		Component c = Find(w);
		if (c == null) return "no " + w[2] + " on " + w[1];
		FieldInfo f = c.GetType().GetField(w[3]);
		PropertyInfo p = c.GetType().GetProperty(w[3]);
		return f != null ? w[3] + " = " + f.GetValue(c) : p != null ? w[3] + " = " + p.GetValue(c) : "no member " + w[3];
	}

	static IEnumerable<GameObject> Active()
	{
		return EngineHost.All().Where(g => g.activeInHierarchy);
	}

	static string PathOf(GameObject go)
	{
		string p = go.name;
		for (Transform t = go.transform.parent; t != null; t = t.parent) p = t.name + "/" + p;
		return p;
	}

	/// <summary>
	/// Whether no GEAnim on the object or above it has ended a move out.
	/// </summary>
	static bool InView(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
			if (t.GetComponent<GEAnim>() is GEAnim a && a.IsOut()) return false;
		return true;
	}

	/// <summary>
	/// The printed screen: scene, page, the active texts and buttons in view, and the board.
	/// </summary>
	public static string ScreenText()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("scene " + Application.loadedLevelName);
		if (UIServerNix.main != null) sb.Append(" | page " + UIServerNix.main._currentPage);
		sb.AppendLine();
		foreach (GameObject go in Active().Where(InView)) {
			Text t = go.GetComponent<Text>();
			if (t != null && t.enabled && !string.IsNullOrEmpty(t.text)) sb.AppendLine("  text " + PathOf(go) + ": " + t.text.Replace("\n", " / "));
			Button b = go.GetComponent<Button>();
			if (b != null && b.enabled) sb.AppendLine("  button " + PathOf(go) + (b.interactable ? "" : " (off)") + SpriteName(go));
			else if (SpriteName(go) != "") sb.AppendLine("  image " + PathOf(go) + SpriteName(go));
		}
		Board(sb);
		return sb.ToString().TrimEnd();
	}

	/// <summary>
	/// " [name]" of the object's Image sprite when the sprite is named art (not the blank placeholder).
	/// </summary>
	static string SpriteName(GameObject go)
	{
		Image i = go.GetComponent<Image>();
		return i != null && i.enabled && i.sprite != null && !string.IsNullOrEmpty(i.sprite.name) ? " [" + i.sprite.name + "]" : "";
	}

	/// <summary>
	/// Prints each slot, top row first: chip type and colour (in brackets when greyed), block and jelly.
	/// </summary>
	static void Board(StringBuilder sb)
	{
		if (FieldAssistant.main == null || LevelProfile.main == null || GameObject.FindObjectOfType<Slot>() == null) return;
		sb.AppendLine("  board");
		for (int y = LevelProfile.main.height - 1; y >= 0; y--) {
			sb.Append("   ");
			for (int x = 0; x < LevelProfile.main.width; x++) {
				Slot s = FieldAssistant.main.GetSlot(x, y);
				if (s == null) { sb.Append(" ."); continue; }
				Chip c = s.GetChip();
				string cell = c == null ? "_" : Short(c);
				if (s.GetBlock() != null) cell = "[" + cell + "]";
				if (s.GetJelly() != null) cell += "~";
				sb.Append(" " + cell);
			}
			sb.AppendLine();
		}
	}

	static string Short(Chip c)
	{
		string t = c.chipType ?? c.GetType().Name;
		string kind = t.Contains("Sugar") ? "S" : c.GetComponent<StoneChip>() ? "O" : t.Contains("Cross") || t.Contains("Horizontal") || t.Contains("Vertical") ? "+" : t.Contains("ColorBomb") ? "*" : t.Contains("Bomb") ? "B" : "";
		SpriteRenderer r = c.GetComponent<SpriteRenderer>();
		string cell = kind + (c.id >= 0 ? c.id.ToString() : "");
		return r != null && r.color != Color.white ? "(" + cell + ")" : cell;
	}
}
