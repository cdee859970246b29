using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's commands, one a line, standing for the player's taps and typing:
/// `Type.Method args`, `Type.member`, `type OBJECT text`, `click OBJECT`, `touch`, `drag DX DY`,
/// `wait SECONDS` and `show`. Each command ends with one frame (wait runs its seconds' worth);
/// an error prints one line and the next command goes on. A single string parameter takes the
/// rest of the line; elsewhere "double quotes" keep spaces in one argument.
/// </summary>
public static class Commands
{
	static readonly CultureInfo inv = CultureInfo.InvariantCulture;
	static readonly Assembly[] assemblies = { typeof(MenuUIController).Assembly, typeof(Host).Assembly };

	/// <summary>
	/// Runs one command line; blank lines and lines starting with # do nothing, and a trailing
	/// `# comment` is left out.
	/// </summary>
	public static void Run(string line)
	{
		int hash = line.IndexOf(" #", StringComparison.Ordinal);
		line = (line.TrimStart().StartsWith("#") ? "" : hash >= 0 ? line.Substring(0, hash) : line).Trim();
		if (line.Length == 0)
		{
			return;
		}
		int space = line.IndexOf(' ');
		string head = space < 0 ? line : line.Substring(0, space);
		string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
		try
		{
			switch (head)
			{
			case "type":
				space = rest.IndexOf(' ');
				string name = space < 0 ? rest : rest.Substring(0, space);
				InputField field = Find<InputField>(name);
				if (!Reachable(field))
				{
					Console.WriteLine(name + " can't be reached.");
				}
				else if (!field.EndEdit(space < 0 ? "" : rest.Substring(space + 1)))
				{
					Console.WriteLine(name + " is not interactable.");
				}
				break;
			case "click":
				Button button = Find<Button>(rest);
				if (!Reachable(button))
				{
					Console.WriteLine(rest + " can't be reached.");
				}
				else if (!button.Press())
				{
					Console.WriteLine(rest + " is not interactable.");
				}
				break;
			case "touch":
				Input.SetTouchCount(1);
				break;
			case "drag":
				string[] d = Words(rest);
				Input.SetAxis("Mouse X", float.Parse(d[0], inv));
				Input.SetAxis("Mouse Y", float.Parse(d[1], inv));
				break;
			case "wait":
				// The last of its frames is the one every command ends with.
				Host.Run(float.Parse(rest, inv) - Host.FrameTime);
				break;
			case "show":
				Show();
				break;
			default:
				Call(head, rest);
				break;
			}
		}
		catch (Exception e)
		{
			Console.WriteLine("error: " + Message(e));
		}
		try
		{
			// A scene loaded at the end of that frame gets its first frame (its Starts) before
			// the next command, as a player cannot tap before it is drawn.
			GameObject first = Host.Roots.FirstOrDefault();
			Host.Frame();
			if (Host.Roots.FirstOrDefault() != first)
			{
				Host.Frame();
			}
		}
		catch (Exception e)
		{
			Console.WriteLine("error: " + Message(e));
		}
	}

	static string Message(Exception e)
	{
		while (e is TargetInvocationException && e.InnerException != null)
		{
			e = e.InnerException;
		}
		return e.GetType().Name + ": " + e.Message;
	}

	/// <summary>
	/// `Type.Method args` or `Type.member`: a public method (static, or of the first active
	/// component of that type) is called and what it returns printed; a field or property is
	/// printed.
	/// </summary>
	static void Call(string head, string rest)
	{
		int dot = head.LastIndexOf('.');
		if (dot <= 0)
		{
			throw new ArgumentException("unknown command " + head);
		}
		Type type = FindType(head.Substring(0, dot));
		string member = head.Substring(dot + 1);
		string[] words = Words(rest);
		MethodInfo[] methods = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy)
			.Where(m => m.Name == member && !m.IsGenericMethodDefinition).OrderBy(m => m.GetParameters().Length).ToArray();
		if (methods.Length == 0)
		{
			MemberInfo info = Member(type, member) ?? throw new MissingMemberException(type.Name, member);
			bool isStatic = info is FieldInfo f ? f.IsStatic : ((PropertyInfo)info).GetGetMethod(true).IsStatic;
			object target = isStatic ? null : Target(type);
			Print(info is FieldInfo fi ? fi.GetValue(target) : ((PropertyInfo)info).GetValue(target));
			return;
		}
		Exception failure = null;
		foreach (MethodInfo m in methods)
		{
			ParameterInfo[] ps = m.GetParameters();
			string[] texts = ps.Length == 1 && ps[0].ParameterType == typeof(string) ? new[] { rest } : words;
			if (texts.Length > ps.Length || texts.Length < ps.Count(p => !p.IsOptional))
			{
				continue;
			}
			object[] args;
			try
			{
				args = ps.Select((p, i) => i < texts.Length ? Convert(texts[i], p.ParameterType) : p.DefaultValue).ToArray();
			}
			catch (Exception e)
			{
				failure = e;
				continue;
			}
			object result = m.Invoke(m.IsStatic ? null : Target(type), args);
			if (m.ReturnType != typeof(void))
			{
				Print(result);
			}
			return;
		}
		throw failure ?? new ArgumentException(type.Name + "." + member + " takes other arguments");
	}

	static MemberInfo Member(Type type, string name)
	{
		const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
		for (Type t = type; t != null; t = t.BaseType)
		{
			MemberInfo found = (MemberInfo)t.GetField(name, all) ?? t.GetProperty(name, all);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// A type of the game or the stand-ins, by full or short name (the game's first).
	/// </summary>
	static Type FindType(string name)
	{
		foreach (Assembly a in assemblies)
		{
			Type t = a.GetTypes().FirstOrDefault(x => !x.IsGenericTypeDefinition && (x.FullName.Replace('+', '.') == name || x.Name == name));
			if (t != null)
			{
				return t;
			}
		}
		throw new ArgumentException("unknown type " + name);
	}

	/// <summary>
	/// The first active, enabled component of that type in the scene.
	/// </summary>
	static object Target(Type type)
	{
		foreach (GameObject g in Objects())
		{
			Component c = g.activeInHierarchy ? g.GetComponent(type) : null;
			if (c != null && (!(c is Behaviour b) || b.enabled))
			{
				return c;
			}
		}
		throw new ArgumentException("no active " + type.Name);
	}

	/// <summary>
	/// Words of an argument line; "double quotes" keep spaces in one word.
	/// </summary>
	static string[] Words(string text)
	{
		List<string> words = new List<string>();
		StringBuilder word = null;
		bool quoted = false;
		foreach (char c in text)
		{
			if (c == '"')
			{
				quoted = !quoted;
				word ??= new StringBuilder();
			}
			else if (char.IsWhiteSpace(c) && !quoted)
			{
				if (word != null)
				{
					words.Add(word.ToString());
				}
				word = null;
			}
			else
			{
				(word ??= new StringBuilder()).Append(c);
			}
		}
		if (word != null)
		{
			words.Add(word.ToString());
		}
		return words.ToArray();
	}

	/// <summary>
	/// An argument as the parameter's type: a number, bool, enum, string, an object's name for a
	/// GameObject or component, a player's name for a PhotonPlayer, and key=value,key=value for a
	/// Hashtable.
	/// </summary>
	static object Convert(string text, Type type)
	{
		if (type == typeof(string))
		{
			return text;
		}
		if (type == typeof(bool))
		{
			return bool.Parse(text);
		}
		if (type.IsEnum)
		{
			return Enum.Parse(type, text, true);
		}
		if (type == typeof(GameObject) || type == typeof(UnityEngine.Object))
		{
			return Find(text, typeof(GameObject));
		}
		if (typeof(Component).IsAssignableFrom(type))
		{
			return Find(text, type).GetComponent(type);
		}
		if (type == typeof(PhotonPlayer))
		{
			return PhotonNetwork.playerList.FirstOrDefault(p => p.name == text) ?? throw new ArgumentException("no player " + text + " in the room");
		}
		if (type == typeof(Hashtable))
		{
			Hashtable table = new Hashtable();
			foreach (string pair in text.Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] kv = pair.Split('=', 2);
				table[kv[0]] = int.TryParse(kv[1], NumberStyles.Integer, inv, out int i) ? i : bool.TryParse(kv[1], out bool b) ? b : kv[1];
			}
			return table;
		}
		MethodInfo implicitInt = type.GetMethod("op_Implicit", new[] { typeof(int) });
		if (implicitInt != null)
		{
			return implicitInt.Invoke(null, new object[] { int.Parse(text, inv) });
		}
		return System.Convert.ChangeType(text, type, inv);
	}

	/// <summary>
	/// The object with that name (first active ones, then inactive; the exact name first, then
	/// ignoring case) that has a component of that type.
	/// </summary>
	static GameObject Find(string name, Type type)
	{
		GameObject[] all = Objects().ToArray();
		foreach (bool active in new[] { true, false })
		{
			foreach (StringComparison cmp in new[] { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase })
			{
				GameObject g = all.FirstOrDefault(x => x.activeInHierarchy == active && string.Equals(x.name, name, cmp) && (type == typeof(GameObject) || x.GetComponent(type) != null));
				if (g != null)
				{
					return g;
				}
			}
		}
		throw new ArgumentException("no object " + name + (type == typeof(GameObject) ? "" : " with a " + type.Name));
	}

	/// <summary>
	/// The component of the first active object with that name.
	/// </summary>
	static T Find<T>(string name) where T : Component
	{
		return Objects().Where(g => g.activeInHierarchy && g.name == name).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null)
			?? throw new ArgumentException("no active " + name + " with a " + typeof(T).Name);
	}

	/// <summary>
	/// Every object of the scene, in hierarchy order.
	/// </summary>
	static IEnumerable<GameObject> Objects()
	{
		return Host.Roots.ToArray().SelectMany(Tree);
	}

	static IEnumerable<GameObject> Tree(GameObject g)
	{
		return new[] { g }.Concat(g.transform.Cast<Transform>().SelectMany(t => Tree(t.gameObject)));
	}

	static void Print(object value)
	{
		Console.WriteLine(Format(value).Replace("\n", "\\n"));
	}

	/// <summary>
	/// A value as printed: components by their object's name (a Transform with its position, a
	/// Text or InputField by its text), assets by name and data, lists as [a, b].
	/// </summary>
	static string Format(object value)
	{
		switch (value)
		{
		case null:
			return "null";
		case string s:
			return s;
		case Transform t:
			return t.name + " " + t.position + (t.rotation != Quaternion.identity ? " rotated" : "");
		case Text t:
			return "\"" + t.text + "\"";
		case InputField f:
			return "\"" + f.text + "\"";
		case RoomInfo room:
			return room.name + " " + room.playerCount + "/" + room.maxPlayers + " " + Format(room.customProperties);
		case AudioSource a:
			return a ? a.name + " played " + Format(a.played) : "null";
		case CanvasGroup group:
			return group ? group.name + " alpha " + Format(group.alpha) + (group.interactable ? "" : " locked") : "null";
		case MeshRenderer r:
			return r ? r.name + " " + Format(r.material) : "null";
		case Component c:
			return c ? c.name : "null";
		case GameObject g:
			return g ? g.name + (g.activeSelf ? "" : " (inactive)") : "null";
		case UnityEngine.Object o:
			// An asset with its own data, e.g. an AudioMixer's values.
			return o ? o.name + string.Concat(o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Select(f => " " + Format(f.GetValue(o)))) : "null";
		case IFormattable n:
			return n.ToString(null, inv);
		case IDictionary dict:
			return "{" + string.Join(", ", dict.Keys.Cast<object>().Select(k => Format(k) + "=" + Format(dict[k]))) + "}";
		case IEnumerable list:
			return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
		}
		// A plain data object (e.g. RankInfo) by its public fields.
		return value.GetType().GetMethod("ToString", Type.EmptyTypes).DeclaringType != typeof(object) ? value.ToString()
			: "{" + string.Join(", ", value.GetType().GetFields().Select(f => f.Name + "=" + Format(f.GetValue(value)))) + "}";
	}

	/// <summary>
	/// UI this far from its parent (e.g. a panel slid away) is off the screen.
	/// </summary>
	const float OffScreen = 1500f;

	/// <summary>
	/// Prints the screen: for each active object, under its path, its text (when not empty),
	/// image (with a sprite or a tint, not fully transparent), group alpha and state, button state
	/// and input text. Objects under a disabled canvas, or UI moved off the screen, are not drawn.
	/// </summary>
	static void Show()
	{
		Console.WriteLine("-- scene " + Host.loadedScene + " --");
		foreach (GameObject root in Host.Roots.ToArray())
		{
			Show(root, root.name);
		}
	}

	static void Show(GameObject g, string path)
	{
		if (!g.activeSelf)
		{
			return;
		}
		string hidden = Hidden(g);
		if (hidden != null)
		{
			Console.WriteLine(path + ": " + hidden);
			return;
		}
		List<string> parts = new List<string>();
		CanvasGroup group = g.GetComponent<CanvasGroup>();
		Text text = g.GetComponent<Text>();
		Image image = g.GetComponent<Image>();
		Button button = g.GetComponent<Button>();
		InputField input = g.GetComponent<InputField>();
		if (group != null)
		{
			parts.Add("group alpha " + group.alpha.ToString("0.##", inv) + (group.interactable ? "" : " locked") + (g.transform.rotation != Quaternion.identity ? " rotated" : ""));
		}
		if (text != null && text.enabled && text.text.Length > 0)
		{
			parts.Add("\"" + text.text.Replace("\n", "\\n") + "\"" + Tint(text.color));
		}
		if (image != null && image.enabled && image.color.a > 0f && (image.sprite != null || Tint(image.color) != ""))
		{
			parts.Add("image" + (image.sprite != null ? " " + image.sprite.name : "") + Tint(image.color));
		}
		if (button != null)
		{
			parts.Add(button.IsInteractable() ? "button" : "button locked");
		}
		if (input != null)
		{
			parts.Add("input \"" + input.text + "\"");
		}
		Vector3 scale = g.transform.localScale;
		if (parts.Count > 0 && scale != Vector3.one)
		{
			parts.Add("scale " + new Vector2(scale.x, scale.y));
		}
		if (parts.Count > 0)
		{
			Console.WriteLine(path + ": " + string.Join(", ", parts));
		}
		foreach (Transform child in g.transform)
		{
			Show(child.gameObject, path + "/" + child.name);
		}
	}

	/// <summary>
	/// Why the object is not drawn: "canvas off" or "off screen"; null when it is.
	/// </summary>
	static string Hidden(GameObject g)
	{
		Canvas canvas = g.GetComponent<Canvas>();
		Vector3 at = g.transform.localPosition;
		return canvas != null && !canvas.enabled ? "canvas off" : g.transform is RectTransform && (Mathf.Abs(at.x) > OffScreen || Mathf.Abs(at.y) > OffScreen) ? "off screen" : null;
	}

	/// <summary>
	/// Whether a tap reaches the control: neither it nor an object above it is hidden.
	/// </summary>
	static bool Reachable(Component c)
	{
		for (Transform t = c.transform; t != null; t = t.parent)
		{
			if (Hidden(t.gameObject) != null)
			{
				return false;
			}
		}
		return true;
	}

	static string Tint(Color c)
	{
		return c.r == 1f && c.g == 1f && c.b == 1f && c.a == 1f ? "" : string.Format(inv, " color ({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", c.r, c.g, c.b, c.a);
	}
}
