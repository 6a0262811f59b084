// Stand-in for UnityEngine.Object (Unity engine, not available here): names, Destroy, Instantiate,
// DontDestroyOnLoad and Unity's "fake null" (a destroyed object == null and is false).
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;

		public virtual string name { get; set; }

		public override string ToString() => name + " (" + GetType().Name + ")";
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();

		static bool Alive(Object o) => o is not null && !o.destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) {
			if(!Alive(a) || !Alive(b)) return !Alive(a) && !Alive(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);

		/// <summary>
		/// Here an object is destroyed at once, with OnDisable called on the spot; Unity delays the
		/// actual destruction until after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj) {
			if(!Alive(obj)) return;
			if(obj is GameObject go) {
				go.transform.Detach();
				Life.Kill(go);
			} else if(obj is Component c) {
				// Here destroying a Transform is silently ignored, while Unity refuses it with an
				// error message.
				if(c is not Transform) Life.Kill(c);
			} else {
				obj.destroyed = true;
			}
		}

		// the root object survives scene loads
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// Here a child object marks its root to be kept, while Unity applies DontDestroyOnLoad
			// only to root objects.
			if(go != null) go.transform.root.gameObject.keep = true;
		}

		// the first such component on an active object
		public static T FindObjectOfType<T>() where T : Object {
			foreach(GameObject go in GameObject.all) {
				if(!go.activeInHierarchy) continue;
				foreach(Component c in go.components) {
					if(!c.destroyed && c is T t) return t;
				}
			}
			return null;
		}

		// Deep copy of the object (or of the component's object): children, components and their
		// serialized fields; references into the original point to the copies. Awake runs once all is copied.
		public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

		// with a parent, the copy keeps the original's local position under it
		public static T Instantiate<T>(T original, Transform parent) where T : Object {
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			// Here only game objects and components can be copied, while Unity also instantiates
			// other assets, such as ScriptableObjects.
			if(src == null) throw new NotSupportedException("Instantiate: " + original);
			var map = new Dictionary<Object, Object>();
			Life.hold++;
			GameObject copy;
			try {
				copy = CopyTree(src, parent, map);
				copy.name = src.name + "(Clone)";
				if(parent == null) copy.transform.localPosition = src.transform.position;
				foreach(var pair in map) {
					if(pair.Key is Component from && from is not Transform) {
						CopyFields(from, pair.Value, map);
						if(from is Behaviour b) ((Behaviour)pair.Value).enabledField = b.enabledField;
					}
				}
			} finally {
				Life.hold--;
			}
			Life.Sync(copy);
			return (T)map[original];
		}

		static GameObject CopyTree(GameObject g, Transform parent, Dictionary<Object, Object> map) {
			var c = new GameObject(g.name) { layer = g.layer };
			c.activeSelf = g.activeSelf;
			map[g] = c;
			map[g.transform] = c.transform;
			c.transform.SetParent(parent, false);
			c.transform.localPosition = g.transform.localPosition;
			c.transform.localScale = g.transform.localScale;
			foreach(Component k in g.components) {
				if(k is Transform) continue;
				var n = (Component)Activator.CreateInstance(k.GetType(), true);
				n.gameObject = c;
				c.components.Add(n);
				map[k] = n;
			}
			foreach(Transform t in g.transform.children) CopyTree(t.gameObject, c.transform, map);
			return c;
		}

		// Unity copies a script's serialized fields; the stand-ins of engine components (this assembly) keep all.
		static void CopyFields(object from, object to, Dictionary<Object, Object> map) {
			for(Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(Component)
				&& t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType) {
				bool all = t.Assembly == typeof(Object).Assembly || from is not Component;
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					bool kept = f.IsPublic || f.IsDefined(typeof(SerializeField));
					if(!all && (!kept || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)))) continue;
					f.SetValue(to, Clone(f.GetValue(from), map));
				}
			}
		}

		static object Clone(object v, Dictionary<Object, Object> map) {
			switch(v) {
			case null: return null;
			case Object o: return map.TryGetValue(o, out Object m) ? m : o;
			case string or Delegate: return v;
			case Array a:
				Array b = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for(int i = 0; i < a.Length; i++) b.SetValue(Clone(a.GetValue(i), map), i);
				return b;
			case IList l when v.GetType().GetConstructor(Type.EmptyTypes) != null:
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach(object e in l) n.Add(Clone(e, map));
				return n;
			}
			Type t = v.GetType();
			if(t.IsValueType || !t.IsDefined(typeof(SerializableAttribute)) || t.Namespace?.StartsWith("System") == true) return v;
			object c = RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, c, map);
			return c;
		}
	}
}
