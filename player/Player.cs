// The person at the console: registers the scenes and runs one command a line on the current scene.
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Player {
	const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
	static Dictionary<string, Type> types;

	// the current scene's root component
	public static MonoBehaviour Root { get; internal set; }

	public static void Register() {
		Type[] roots = { typeof(Home), typeof(Opening), typeof(Stage01), typeof(Stage02), typeof(Stage03), typeof(Stage04),
			typeof(Stage05), typeof(Stage06), typeof(Stage07), typeof(Stage08), typeof(Ending), typeof(StageSelect) };
		foreach(Type t in roots) {
			string name = t == typeof(Opening) ? "OP" : t == typeof(Ending) ? "ED" : t == typeof(StageSelect) ? "Select" : t.Name;
			SceneManager.Register(name, () => Builder.Build(name, t));
		}
	}

	// a class of the game or of the stand-ins by its name (Stage01, Stage01.Item, UI.UIButtonObj)
	public static Type FindType(string name) {
		if(types == null) {
			types = new Dictionary<string, Type>();
			foreach(Type t in typeof(Stage01).Assembly.GetTypes().Concat(typeof(GameObject).Assembly.GetTypes()).Where(t => !t.Name.Contains('<'))) {
				types.TryAdd(t.Name, t);
				types.TryAdd(t.FullName.Replace('+', '.'), t);
			}
		}
		return types.GetValueOrDefault(name);
	}

	/// <summary>
	/// Runs one command and not the frames after it (callers then call Engine.RunUntilIdle):
	/// `wait N`, `add Type`, `touch X Y [X2 Y2]`, `path = value`, `path [args…]`; `#` starts a comment.
	/// </summary>
	public static void Execute(string line) {
		line = line.Trim();
		if(line == "" || line.StartsWith('#')) return;
		try {
			string[] a = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value).ToArray();
			if(a[0] == "wait" && a.Length == 2) Engine.Run(float.Parse(a[1], Inv));
			else if(a[0] == "add" && a.Length == 2) {
				if(FindType(a[1]) is Type t && typeof(Component).IsAssignableFrom(t)) Builder.Add(t, Root.transform);
				else Unknown(a[1]);
			} else if(a[0] == "touch" && (a.Length == 3 || a.Length == 5)) Touch(a.Skip(1).Select(x => float.Parse(x, Inv)).ToArray());
			else if(Regex.Match(line, @"^(\S+)\s*=\s*(.*)$") is { Success: true } m) Assign(m.Groups[1].Value, m.Groups[2].Value);
			else Call(a[0], a.Skip(1).ToArray());
		} catch(Exception e) {
			Error(e);
		}
	}

	// one line: the exception and the game's method it came from
	public static void Error(Exception e) {
		MethodBase m = new System.Diagnostics.StackTrace(e).GetFrames().Select(f => f.GetMethod())
			.FirstOrDefault(x => x?.DeclaringType?.Assembly == typeof(Stage01).Assembly) ?? e.TargetSite;
		Type d = m?.DeclaringType;
		// a coroutine's or a lambda's code (<Name>d__5.MoveNext) is named after its method
		string at = m == null ? "" : d != null && d.Name.StartsWith('<') && d.DeclaringType != null
			? " in " + d.DeclaringType.Name + "." + d.Name.Substring(1, d.Name.IndexOf('>') - 1) : " in " + d?.Name + "." + m.Name;
		Engine.Print("error: " + e.GetType().Name + at + ": " + e.Message);
	}

	static bool Unknown(string path) {
		Engine.Print("unknown: " + path);
		return false;
	}

	// down at the point one frame, (moved to the second point the next,) up the next
	static void Touch(float[] a) {
		var p = new Vector2(a[0], a[1]);
		Input.SetTouch(p, TouchPhase.Began);
		Engine.Frame();
		if(a.Length == 4) {
			Input.SetTouch(p = new Vector2(a[2], a[3]), TouchPhase.Moved);
			Engine.Frame();
		}
		Input.SetTouch(p, TouchPhase.Ended);
		Engine.Frame();
		Input.ClearTouch();
	}

	// path = value: a field, a property or a list entry
	static void Assign(string path, string text) {
		if(!Locate(path, out object o, out Type t, out string last)) return;
		if(last == null) { Engine.Print("bad argument: " + path + " is not a field"); return; }
		Seg(last, out string name, out List<int> idx);
		Holder(ref o, ref t, name);
		MemberInfo m = Member(t, name);
		if(m == null) { Unknown(path); return; }
		if(idx.Count == 0 && m is PropertyInfo p && p.GetSetMethod(true) == null) { Engine.Print("bad argument: " + path + " is read-only"); return; }
		Type mt = m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType;
		IList list = null;
		if(idx.Count > 0) {
			object v = Get(m, o);
			for(int k = 0; k < idx.Count - 1; k++) v = ((IList)v)[idx[k]];
			list = (IList)v;
			mt = Builder.Elem(list.GetType()) ?? typeof(object);
		}
		if(!Convert(text, mt, out object x)) Engine.Print("bad argument: " + text);
		else if(list != null) list[idx[^1]] = x;
		else if(m is FieldInfo fi) fi.SetValue(o, x);
		else ((PropertyInfo)m).GetSetMethod(true).Invoke(o, BindingFlags.DoNotWrapExceptions, null, new[] { x }, null);
	}

	// path [args]: a method call (an IEnumerator result runs as a coroutine on the root), or the value printed
	static void Call(string path, string[] args) {
		if(!Locate(path, out object o, out Type t, out string last)) return;
		if(last != null) {
			Seg(last, out string name, out List<int> idx);
			Holder(ref o, ref t, name);
			List<MethodInfo> ms = Methods(t, name, o == null);
			if(ms.Count > 0 && idx.Count == 0) {
				foreach(MethodInfo m in ms.OrderBy(m => Math.Abs(m.GetParameters().Length - args.Length))) {
					if(!Args(m, args, out object[] vals)) continue;
					object r = m.Invoke(m.IsStatic ? null : o, BindingFlags.DoNotWrapExceptions, null, vals, null);
					if(r is IEnumerator e) Root.StartCoroutine(e);
					else if(m.ReturnType != typeof(void) && r is not Coroutine) Engine.Print(path + " = " + Show(r));
					return;
				}
				Engine.Print("bad argument: " + t.Name + "." + name + " " + string.Join(" ", args));
				return;
			}
			if(!Step(ref o, ref t, last)) { Unknown(path); return; }
		}
		if(args.Length > 0) Engine.Print("bad argument: " + path + " is not a method");
		else Engine.Print(path + " = " + Show(o));
	}

	// the object holding the path's last segment (last null: the path is that object itself)
	static bool Locate(string path, out object o, out Type t, out string last) {
		string[] segs = path.Split('.');
		last = null;
		o = Root;
		t = Root?.GetType();
		int i = 1;
		Seg(segs[0], out string first, out _);
		if(Root != null && (Member(t, first) != null || Methods(t, first, false).Count > 0)) {
			i = 0;
		} else if(FindType(first) is Type ty && segs[0] == first && (segs.Length > 1 || typeof(Component).IsAssignableFrom(ty))) {
			// a class: the first such component in the scene, else its static members
			o = null;
			t = ty;
			if(typeof(Component).IsAssignableFrom(ty) && Root != null) {
				o = Root.GetComponentsInChildren<Component>(true).FirstOrDefault(ty.IsInstanceOfType);
				if(o == null) return Unknown(path + " (no " + ty.Name + " in the scene)");
				t = o.GetType();
			}
		} else if(Root != null && Root.GetComponentsInChildren<Transform>(true).FirstOrDefault(x => x.name == first) is Transform tr) {
			// an object in the scene by its name
			o = tr.gameObject;
			t = typeof(GameObject);
			if(!Index(ref o, ref t, segs[0])) return Unknown(path);
		} else return Unknown(path);
		for(; i < segs.Length - 1; i++) {
			if(!Step(ref o, ref t, segs[i])) return Unknown(path);
			if(o == null) return Unknown(string.Join(".", segs.Take(i + 1)) + " (null)");
		}
		if(i < segs.Length) last = segs[^1];
		return true;
	}

	// name[i][j]
	static void Seg(string seg, out string name, out List<int> idx) {
		idx = new List<int>();
		int b = seg.IndexOf('[');
		name = b < 0 ? seg : seg.Substring(0, b);
		for(; b >= 0; b = seg.IndexOf('[', b + 1)) idx.Add(int.Parse(seg.Substring(b + 1, seg.IndexOf(']', b) - b - 1), Inv));
	}

	// a segment on (o, t): a field, a property, a method without arguments, a component of the object; then [i]
	static bool Step(ref object o, ref Type t, string seg) {
		Seg(seg, out string name, out _);
		if(t == null) return false;
		Holder(ref o, ref t, name);
		GameObject go = o as GameObject ?? (o as Component)?.gameObject;
		MemberInfo m = Member(t, name);
		if(m == null && go != null && FindType(name) is Type ct && typeof(Component).IsAssignableFrom(ct) && go.GetComponent(ct) is Component c) o = c;
		else if(m != null) o = Get(m, o);
		else if(Methods(t, name, o == null).FirstOrDefault(x => x.GetParameters().All(p => p.IsOptional)) is MethodInfo mi)
			o = mi.Invoke(mi.IsStatic ? null : o, BindingFlags.DoNotWrapExceptions, null, mi.GetParameters().Select(p => p.DefaultValue).ToArray(), null);
		else return false;
		t = o?.GetType();
		return Index(ref o, ref t, seg);
	}

	static bool Index(ref object o, ref Type t, string seg) {
		Seg(seg, out _, out List<int> idx);
		foreach(int i in idx) {
			if(o is not IList l || i < 0 || i >= l.Count) return false;
			o = l[i];
			t = o?.GetType();
		}
		return true;
	}

	// on a GameObject, a member it lacks is looked for on its components
	static void Holder(ref object o, ref Type t, string name) {
		if(o is not GameObject go || Member(t, name) != null || Methods(t, name, false).Count > 0) return;
		if(FindType(name) is Type ct && go.GetComponent(ct) != null) return;
		foreach(Component c in go.GetComponentsInChildren<Component>(true).Where(c => c.gameObject == go)) {
			if(Member(c.GetType(), name) != null || Methods(c.GetType(), name, false).Count > 0) { o = c; t = c.GetType(); return; }
		}
	}

	static MemberInfo Member(Type t, string name) {
		for(Type b = t; b != null; b = b.BaseType) {
			if(b.GetField(name, Flags) is FieldInfo f) return f;
			if(b.GetProperties(Flags).FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0) is PropertyInfo p) return p;
		}
		return null;
	}

	static object Get(MemberInfo m, object o) =>
		m is FieldInfo f ? f.GetValue(o) : ((PropertyInfo)m).GetGetMethod(true).Invoke(o, BindingFlags.DoNotWrapExceptions, null, null, null);

	// by name on the class and its bases (an override once)
	static List<MethodInfo> Methods(Type t, string name, bool statics) {
		var seen = new HashSet<MethodInfo>();
		var list = new List<MethodInfo>();
		for(Type b = t; b != null; b = b.BaseType) {
			list.AddRange(b.GetMethods(Flags).Where(m => m.Name == name && !m.IsGenericMethodDefinition && (!statics || m.IsStatic) && seen.Add(m.GetBaseDefinition())));
		}
		return list;
	}

	// the words converted to the parameters (defaults for the missing, params arrays gathered)
	static bool Args(MethodInfo m, string[] args, out object[] vals) {
		ParameterInfo[] ps = m.GetParameters();
		vals = new object[ps.Length];
		for(int i = 0; i < ps.Length; i++) {
			ParameterInfo p = ps[i];
			if(i == ps.Length - 1 && p.IsDefined(typeof(ParamArrayAttribute))) {
				Type e = p.ParameterType.GetElementType();
				Array arr = Array.CreateInstance(e, Math.Max(0, args.Length - i));
				for(int k = 0; k < arr.Length; k++) {
					if(!Convert(args[i + k], e, out object x)) return false;
					arr.SetValue(x, k);
				}
				vals[i] = arr;
				return true;
			}
			if(p.ParameterType.IsByRef || i >= args.Length && !p.IsOptional) return false;
			if(i >= args.Length) vals[i] = p.DefaultValue;
			else if(!Convert(args[i], p.ParameterType, out vals[i])) return false;
		}
		return args.Length <= ps.Length;
	}

	// a word as a value of the type: number, bool, string, enum name, x,y[,z], or a path to an object
	static bool Convert(string s, Type t, out object v) {
		v = null;
		if(s == "null" && !t.IsValueType) return true;
		if(t == typeof(string) || t == typeof(object)) {
			v = s.Length >= 2 && s[0] == '"' && s[^1] == '"' ? s[1..^1] : s;
			return true;
		}
		if(t.IsEnum) return Enum.TryParse(t, s, true, out v) && (Enum.IsDefined(t, v) || int.TryParse(s, out _));
		if(t == typeof(bool) || t.IsPrimitive) {
			try { v = System.Convert.ChangeType(s, t, Inv); return true; } catch { return false; }
		}
		if(t.IsValueType) {
			// x,y[,z]: a constructor taking floats; else a conversion from a number (LayerMask)
			float[] fs = s.Split(',').Select(x => float.TryParse(x, NumberStyles.Float, Inv, out float f) ? f : float.NaN).ToArray();
			foreach(ConstructorInfo c in t.GetConstructors()) {
				ParameterInfo[] ps = c.GetParameters();
				if(!fs.Any(float.IsNaN) && ps.All(p => p.ParameterType == typeof(float)) && fs.Length <= ps.Length && ps.Skip(fs.Length).All(p => p.IsOptional)) {
					v = c.Invoke(fs.Cast<object>().Concat(ps.Skip(fs.Length).Select(p => p.DefaultValue)).ToArray());
					return true;
				}
			}
			foreach(MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public).Where(m => m.Name == "op_Implicit" && m.ReturnType == t)) {
				if(m.GetParameters()[0].ParameterType.IsPrimitive && Convert(s, m.GetParameters()[0].ParameterType, out object x)) {
					v = m.Invoke(null, new[] { x });
					return true;
				}
			}
			return false;
		}
		// an object: the value at the path; a GameObject gives its component of the type; a Sprite by name
		object o = Value(s);
		GameObject go = o as GameObject ?? (o as Component)?.gameObject;
		if(t.IsInstanceOfType(o)) v = o;
		else if(t == typeof(GameObject)) v = go;
		else if(go != null) v = go.GetComponent(t);
		else if(o == null && t == typeof(Sprite)) v = new Sprite(s);
		return v != null;
	}

	// the value at a path, quietly (null when there is none)
	static object Value(string path) {
		TextWriter w = Engine.Out;
		int n = Engine.Lines.Count;
		Engine.Out = null;
		try {
			if(!Locate(path, out object o, out Type t, out string last)) return null;
			return last == null || Step(ref o, ref t, last) ? o : null;
		} catch {
			return null;
		} finally {
			Engine.Out = w;
			Engine.Lines.RemoveRange(n, Engine.Lines.Count - n);
		}
	}

	static string Show(object v) {
		switch(v) {
		case null: return "null";
		case string s: return s;
		case bool b: return b ? "true" : "false";
		case float or double: return ((IFormattable)v).ToString("0.###", Inv);
		case Object o: return o ? o.ToString() : "null (destroyed)";
		case IEnumerable e: return "[" + string.Join(", ", e.Cast<object>().Select(Show)) + "]";
		}
		// a struct without its own ToString: its properties
		Type t = v.GetType();
		if(t.IsValueType && !t.IsPrimitive && !t.IsEnum && t.GetMethod("ToString", Type.EmptyTypes).DeclaringType == typeof(ValueType))
			return "{" + string.Join(", ", t.GetProperties().Where(p => p.GetIndexParameters().Length == 0).Select(p => p.Name + " " + Show(p.GetValue(v)))) + "}";
		return System.Convert.ToString(v, Inv);
	}
}
