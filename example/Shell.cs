// The host's input: typed commands, one a line, each answered with what it returns.
//   <path> [args]      calls a method as a button would: Main.Mode_Game_Pong, UIBoard.LED0_Out,
//                      Control_Input._scrBG_Cell[12].ClickBG_EachCell; arguments are numbers,
//                      words or paths of objects (Game_Pong._scrBall1.OnTriggerEnter Wall.BoxCollider)
//   <path> = <value>   sets a value as a widget or the user would: UIBoard._UISlider_Motor1.value = 0.9
//   <path>             prints that value
//   key down F1 | key up F1 | mouse down 0 | mouse up 0 | mouse position X Y | mouse wheel D
//   wait <seconds>     runs frames for that much game time
//   quit               ends the program, as Main.AppQuit does
// A path starts at a script's type name (or a static engine type such as Application or
// WebCamTexture) and goes through fields, properties, [indexes] (a transform's [i] is its child),
// and component type names (Robot.EachIR) to the member.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Turns each typed line into a reflection call, an assignment or a read on the live scene and
/// returns the reply as text, with failures inside a command reported as an "error: " reply.
/// </summary>
public class Shell
{
	/// <summary>
	/// Includes private and static members, so paths reach the scripts' non-public fields and
	/// statics declared on base types.
	/// </summary>
	const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
	readonly Scene m_scene;
	public bool quit;
	public Action<float> Wait = PlayerLoop.Run;

	public Shell(Scene scene) { m_scene = scene; }

	public string Execute(string line)
	{
		// Splitting on blanks keeps any word from holding a space; only the right side of "=" is
		// joined back, with single spaces.
		string[] words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		try
		{
			// Built-in words are matched first, so a root named quit, wait, key or mouse can't be
			// reached as a path.
			switch (words[0])
			{
				case "quit":
					quit = true;
					return "bye";
				case "wait":
					Wait(Number(words[1]));
					return "t = " + Format(Time.time);
				case "key":
					// The key name ignores case, and any word other than "down" releases, so "key
					// down f1" presses F1.
					Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), words[2], true), words[1] == "down");
					return "ok";
				case "mouse":
					// Any second word other than position or wheel is taken as a button: "down"
					// presses it and anything else releases it.
					if (words[1] == "position") Input.mousePosition = new Vector3(Number(words[2]), Number(words[3]), 0);
					else if (words[1] == "wheel") Input.mouseScrollDelta = new Vector2(0, Number(words[2]));
					else Input.SetMouseButton(int.Parse(words[2]), words[1] == "down");
					return "ok";
			}
			// Three words are needed, so "x =" with no value falls through to Call.
			if (words.Length >= 3 && words[1] == "=")
				return Set(words[0], string.Join(" ", words.Skip(2)));
			return Call(words[0], words.Skip(1).ToArray());
		}
		catch (Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			return "error: " + e.Message;
		}
	}

	string Call(string path, string[] args)
	{
		int dot = path.LastIndexOf('.');
		// A path ending in ']' names an indexed value, not a method, and a path without a dot has
		// no method part, so both are read instead.
		if (dot > 0 && path[path.Length - 1] != ']')
		{
			object target = Eval(path.Substring(0, dot));
			Type type = target as Type ?? target.GetType();
			string name = path.Substring(dot + 1);
			// Overloads are matched only by name and argument count; when several fit, the first
			// that reflection returns is used.
			MethodInfo[] methods = type.GetMethods(Members).Where(m => m.Name == name && m.GetParameters().Length == args.Length).ToArray();
			if (methods.Length > 0)
			{
				MethodInfo method = methods[0];
				object[] values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
				// A target that is a Type means a static method, so it is invoked without an
				// instance.
				object result = method.Invoke(target is Type ? null : target, values);
				return method.ReturnType == typeof(void) ? "ok" : Format(result);
			}
		}
		// With no matching method, arguments make it an error, while a bare path falls back to
		// reading its value.
		if (args.Length > 0) throw new ArgumentException("no method " + path + " with " + args.Length + " arguments");
		return Format(Eval(path));
	}

	string Set(string path, string text)
	{
		int dot = path.LastIndexOf('.');
		object target = Eval(path.Substring(0, dot));
		string name = path.Substring(dot + 1);
		Type type = target as Type ?? target.GetType();
		object instance = target is Type ? null : target;
		// A field is looked up before a property, so it wins over a property of the same name.
		FieldInfo f = type.GetField(name, Members);
		if (f != null)
			f.SetValue(instance, Convert(text, f.FieldType));
		else
		{
			PropertyInfo p = type.GetProperty(name, Members);
			if (p == null) throw new ArgumentException("no member " + name + " on " + type.Name);
			p.SetValue(instance, Convert(text, p.PropertyType));
		}
		// The value is read back, so a clamping setter shows what it stored: a UISlider given 1.5
		// replies 1.
		return Format(Eval(path));
	}

	/// <summary>The value a path names; a leading static type gives that Type.</summary>
	public object Eval(string path)
	{
		string[] parts = path.Split('.');
		object value = null;
		for (int i = 0; i < parts.Length; i++)
		{
			string part = parts[i];
			int bracket = part.IndexOf('[');
			string name = bracket < 0 ? part : part.Substring(0, bracket);
			// Only the first part is resolved as a root; every later part is a member of the value
			// before it.
			value = i == 0 ? Root(name) : Member(value, name);
			// Handles chained indexes such as [2][0], each applied to the previous result.
			while (bracket >= 0)
			{
				int close = part.IndexOf(']', bracket);
				value = Index(value, int.Parse(part.Substring(bracket + 1, close - bracket - 1)));
				bracket = part.IndexOf('[', close);
			}
		}
		return value;
	}

	object Root(string name)
	{
		object script = m_scene.Find(name);
		if (script != null) return script;
		// Types are matched by short name only, searching the assemblies in this order; the first
		// match wins.
		foreach (Assembly a in new[] { typeof(GameObject).Assembly, typeof(UISprite).Assembly, typeof(OpenCVForUnity.Mat).Assembly, typeof(Main).Assembly })
		{
			Type t = a.GetTypes().FirstOrDefault(x => x.Name == name);
			if (t != null) return t;
		}
		GameObject go = GameObject.Find(name);
		if (go != null) return go;
		throw new ArgumentException("no script, type or active object " + name);
	}

	static object Member(object target, string name)
	{
		if (target == null) throw new NullReferenceException("null before ." + name);
		Type type = target as Type ?? target.GetType();
		object instance = target is Type ? null : target;
		FieldInfo f = type.GetField(name, Members);
		if (f != null) return f.GetValue(instance);
		PropertyInfo p = type.GetProperty(name, Members);
		if (p != null) return p.GetValue(instance);
		// When no field or property matches, the name is tried as a component type on the
		// GameObject, as in Robot.EachIR.
		GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
		if (go != null)
		{
			Component c = go.GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == name);
			if (c != null) return c;
		}
		throw new ArgumentException("no member " + name + " on " + type.Name);
	}

	static object Index(object value, int index)
	{
		if (value is Transform) return ((Transform)value).GetChild(index);
		// Anything that is neither a Transform nor an IList fails this cast.
		return ((IList)value)[index];
	}

	object Convert(string text, Type type)
	{
		if (type == typeof(string)) return text;
		if (type == typeof(bool)) return bool.Parse(text);
		if (type == typeof(int)) return int.Parse(text, CultureInfo.InvariantCulture);
		if (type == typeof(byte)) return byte.Parse(text, CultureInfo.InvariantCulture);
		if (type == typeof(float)) return Number(text);
		if (type.IsEnum) return Enum.Parse(type, text, true);
		if (type == typeof(Vector3))
		{
			// As a method argument a vector must be written without spaces, such as (1,2,3), since
			// spaces split arguments.
			float[] v = text.Trim('(', ')').Split(',').Select(Number).ToArray();
			return new Vector3(v[0], v[1], v[2]);
		}
		// Any other type is read as a path, e.g. Wall.BoxCollider for a collider parameter.
		object value = Eval(text);
		if (typeof(Component).IsAssignableFrom(type) && value is GameObject)
			value = ((GameObject)value).GetComponents<Component>().First(type.IsInstanceOfType);
		if (type == typeof(GameObject) && value is Component)
			value = ((Component)value).gameObject;
		return value;
	}

	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	public static string Format(object value)
	{
		// Compares through UnityEngine.Object's == as well as by reference, so an object that
		// operator counts as null also prints null.
		if ((object)value == null || value is UnityEngine.Object && (UnityEngine.Object)value == null) return "null";
		if (value is UnityEngine.Object) return ((UnityEngine.Object)value).name;
		if (value is string) return (string)value;
		// At most four decimals, so 0.90000004 prints 0.9.
		if (value is float) return ((float)value).ToString("0.####", CultureInfo.InvariantCulture);
		if (value is IFormattable) return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
		// Strings are handled above, so they aren't printed as character lists; each element is
		// formatted recursively, e.g. [1, 2].
		if (value is IEnumerable) return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Format)) + "]";
		return value.ToString();
	}
}
