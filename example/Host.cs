// The host's part of the game: starts it at level "menu", runs frames and turns typed commands into
// the player's input. Program.cs reads the commands from standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host {
	public static void Start() {
		// Reset clears the level list, so Register must follow it; Load(0) then builds menu, the
		// first level registered.
		Engine.Reset();
		Levels.Register();
		Engine.Load(0);
	}

	public static void Frames(int count) {
		for (int i = 0; i < count; i++) Engine.Frame();
	}

	// Runs one command and returns what it prints.
	public static string Run(string line) {
		// Empty entries are dropped, so extra spaces never shift word positions; a blank line or
		// one starting with # prints nothing.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return "";
		string rest = string.Join(" ", words.Skip(1));
		try {
			switch (words[0]) {
			case "frames":
				Frames(int.Parse(words[1]));
				return "";
			case "press":
				// The optional number, or null without it, reaches the method only if that method
				// takes a parameter (see Engine.Call).
				Find(words[1]).SendMessage(words[2], words.Length > 3 ? int.Parse(words[3]) : null);
				return "";
			case "set":
				// All words between the command and the value name the object: "set Scrollbar 0.5"
				// finds Scrollbar and sets 0.5.
				GameObject bar = Find(string.Join(" ", words.Skip(1).SkipLast(1)));
				float value = float.Parse(words.Last(), CultureInfo.InvariantCulture);
				if (bar.GetComponent<Scrollbar>() is Scrollbar scrollbar) scrollbar.value = value;
				else bar.GetComponent<Slider>().value = value;
				// A one-frame tap at the screen middle, (640, 360) at 1280 by 720, follows the
				// change.
				var middle = new Vector3(Screen.width / 2, Screen.height / 2, 0);
				Finger(middle, middle, 1);
				return "";
			case "tap":
				Vector3 seen = Camera.main.WorldToScreenPoint(Find(rest).transform.position);
				Finger(seen, seen, 1);
				return "";
			case "drag":
				float[] p = words.Skip(1).Select(word => float.Parse(word, CultureInfo.InvariantCulture)).ToArray();
				Finger(new Vector3(p[0], p[1], 0), new Vector3(p[2], p[3], 0), 6);
				return "";
			case "pinch":
				Pinch(float.Parse(words[1], CultureInfo.InvariantCulture));
				return "";
			case "show":
				return Show(rest);
			}
			return "unknown command: " + words[0] + "\n";
		} catch (Exception e) {
			return "cannot " + line + ": " + e.Message + "\n";
		}
	}

	static GameObject Find(string name) {
		return GameObject.Find(name) ?? throw new ArgumentException("no object " + name);
	}

	// One finger down at from, moved to to over the frames, then lifted the frame after.
	static void Finger(Vector3 from, Vector3 to, int frames) {
		// Engine.Frame turns this into a press on the first frame, and the lift below into a
		// release on the extra frame.
		Input.mouseHeld = true;
		for (int i = 0; i < frames; i++) {
			// With 6 frames the finger sits at fractions 0, 0.2, 0.4, 0.6, 0.8 and 1 of the way;
			// with 1 frame it starts at to.
			Input.mousePosition = from + (to - from) * (frames == 1 ? 1 : i / (frames - 1f));
			Engine.Frame();
		}
		Input.mouseHeld = false;
		Engine.Frame();
	}

	// Two fingers on either side of the middle move apart by distance pixels over five frames.
	static void Pinch(float distance) {
		// Each finger moves delta outward a frame, so the gap grows by distance: 100 gives delta
		// 10 and gaps of 620 to 700 from a 600 start.
		float x = Screen.width / 2, y = Screen.height / 2, delta = distance / 10;
		Input.mousePosition = new Vector3(x, y, 0);
		for (int i = 1; i <= 5; i++) {
			float half = 300 + delta * i;
			Input.touches = new[] {
				new Touch { position = new Vector2(x - half, y), deltaPosition = new Vector2(-delta, 0) },
				new Touch { position = new Vector2(x + half, y), deltaPosition = new Vector2(delta, 0) } };
			Engine.Frame();
		}
		Input.touches = new Touch[0];
	}

	static string Show(string name) {
		var text = new StringBuilder("level " + Engine.LevelName + "\n");
		if (name == "") {
			foreach (GameObject go in Engine.Objects.Where(go => go.activeInHierarchy)) {
				Text label = go.GetComponent<Text>();
				text.Append(go.name + " " + go.transform.position + (label != null ? " \"" + label.text + "\"" : "") + "\n");
			}
			return text.ToString();
		}
		foreach (Component component in Find(name).GetComponents<Component>()) {
			text.Append(component.GetType().Name + "\n");
			// Only members declared by Component subclasses are listed, which leaves out name,
			// gameObject, transform and tag; methods pass neither test below.
			foreach (MemberInfo member in component.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance).Where(m => m.DeclaringType.IsSubclassOf(typeof(Component)))) {
				if (member is FieldInfo field) text.Append("  " + member.Name + " = " + Format(field.GetValue(component)) + "\n");
				if (member is PropertyInfo property) text.Append("  " + member.Name + " = " + Format(property.GetValue(component)) + "\n");
			}
		}
		return text.ToString();
	}

	static string Format(object value) {
		if (value is Array array) return "[" + string.Join(", ", array.Cast<object>().Select(Format)) + "]";
		// Checked before Object, since every component is an Object; a destroyed one prints null
		// through the engine's == overload.
		if (value is Component component) return component == null ? "null" : component.gameObject.name;
		if (value is UnityEngine.Object obj) return obj == null ? "null" : obj.name;
		return value == null ? "null" : Convert.ToString(value, CultureInfo.InvariantCulture);
	}
}
