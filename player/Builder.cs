// Builds a scene as its designer placed it: the root class on an object, every empty serialized
// reference filled with a new child object (or a list of them), then what the table adds.
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

static class Builder {
	const int MaxDepth = 8;
	static string root;	// the root class's name, the start of the table's paths

	public static void Build(string scene, Type type) {
		root = type.Name;
		var go = new GameObject(type.Name);
		go.SetActive(false);
		Player.Root = (MonoBehaviour)go.AddComponent(type);
		foreach(Type x in Table.Extras(type.Name)) go.AddComponent(x);
		FillObject(go, "", 0);
		foreach(Type t in Table.Objects(scene)) Add(t, go.transform);
		// as the scene's wiring: StageBehavior's bgs hold the scene's IBackGround components
		if(go.GetComponent<StageBehavior>() is StageBehavior sb) {
			var bgs = go.GetComponentsInChildren<IBackGround>(true).OfType<MonoBehaviour>().ToList();
			typeof(StageBehavior).GetField("bgs", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(sb, bgs);
		}
		go.SetActive(true);
		foreach(string line in Table.Starts(scene)) Player.Execute(line);
	}

	// a new object with the component under the parent, filled (also `add`); its table path is the class name
	public static Component Add(Type type, Transform parent) {
		var go = new GameObject(type.Name);
		go.SetActive(false);
		go.transform.SetParent(parent, false);
		Component c = go.AddComponent(type);
		foreach(Type x in Table.Extras(type.Name)) {
			if(go.GetComponent(x) == null) go.AddComponent(x);
		}
		FillObject(go, type.Name, 1);
		go.SetActive(true);
		return c;
	}

	// every script on the object
	static void FillObject(GameObject go, string path, int depth) {
		foreach(MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true).Where(c => c.gameObject == go).ToArray()) {
			Fill(mb, mb.GetType(), go, path, depth);
		}
	}

	// the serialized fields of a script or of a [Serializable] class: public, or [SerializeField]
	static void Fill(object holder, Type type, GameObject owner, string path, int depth) {
		for(Type b = type; b != null && b != typeof(MonoBehaviour) && b != typeof(object); b = b.BaseType) {
			foreach(FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if(!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
				object v = f.GetValue(holder);
				string p = path == "" ? f.Name : path + "." + f.Name;
				if(v is null || v is IList l && l.Count == 0) {
					object n = Make(f.FieldType, f.Name, owner, p, b.Name + "." + f.Name, depth, true);
					if(n != null) f.SetValue(holder, n);
				} else if(Plain(v.GetType())) Fill(v, v.GetType(), owner, p, depth + 1);
			}
		}
	}

	// a value for an empty reference of the type; key is "DeclaringClass.field" for the table
	static object Make(Type t, string name, GameObject owner, string path, string key, int depth, bool reuse) {
		if(depth > MaxDepth) return null;
		if(t == typeof(GameObject)) return Child(name, owner, path, key, null, depth);
		if(t == typeof(Sprite)) return new Sprite(name);
		if(typeof(UnityEvent).IsAssignableFrom(t)) return Activator.CreateInstance(t);
		if(t == typeof(Transform)) return Child(name, owner, path, key, null, depth).transform;
		if(typeof(Component).IsAssignableFrom(t)) {
			if(t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) return null;
			// one the object or an ancestor carries is the one meant
			for(Transform a = owner.transform; reuse && a != null; a = a.parent) {
				if(a.gameObject.GetComponent(t) is Component c) return c;
			}
			Type ct = Table.Concrete(t);
			return ct == null ? null : Child(name, owner, path, key, ct, depth).GetComponent(t);
		}
		if(Elem(t) is Type e) {
			int n = Makeable(e) ? Table.Count(root + "." + path, key) : 0;
			IList list = t.IsArray ? Array.CreateInstance(e, n) : (IList)Activator.CreateInstance(t);
			for(int i = 0; i < n; i++) {
				object x = Make(e, name + "_" + i, owner, path + "[" + i + "]", key + "[]", depth, false);
				if(t.IsArray) list[i] = x;
				else list.Add(x);
			}
			return list;
		}
		if(Plain(t)) {
			object o = Activator.CreateInstance(t, true);
			Fill(o, t, owner, path, depth + 1);
			return o;
		}
		return null;
	}

	// a new child object named after the field, with the component and the table's extras, filled
	static GameObject Child(string name, GameObject owner, string path, string key, Type comp, int depth) {
		var go = new GameObject(name);
		go.transform.SetParent(owner.transform, false);
		if(comp != null) go.AddComponent(comp);
		foreach(Type x in Table.Extras(root + "." + path, key, comp?.Name)) {
			if(go.GetComponent(x) == null) go.AddComponent(x);
		}
		FillObject(go, path, depth + 1);
		return go;
	}

	static bool Makeable(Type e) =>
		e == typeof(GameObject) || e == typeof(Sprite) || e == typeof(Transform) || typeof(UnityEvent).IsAssignableFrom(e) || Plain(e)
		|| typeof(Component).IsAssignableFrom(e) && e != typeof(Component) && e != typeof(Behaviour) && e != typeof(MonoBehaviour);

	// a [Serializable] plain class of the game or the stand-ins
	static bool Plain(Type t) =>
		t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t)
		&& (t.Assembly == typeof(Stage01).Assembly || t.Assembly == typeof(GameObject).Assembly)
		&& Elem(t) == null && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null;

	// element type of an array, List<T> or ReorderableArray<T>
	internal static Type Elem(Type t) {
		if(t.IsArray) return t.GetElementType();
		if(t.IsAbstract || t.IsInterface || !typeof(IList).IsAssignableFrom(t)) return null;
		return t.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>))?.GetGenericArguments()[0];
	}
}
