// Stand-in for Malee's Reorderable List: the attribute only draws the Inspector, the array is a plain list.
namespace Malee {
	public class ReorderableAttribute : UnityEngine.PropertyAttribute {
	}

	public class ReorderableArray<T> : System.Collections.Generic.List<T> {
	}
}

// newer versions of the package use this namespace
namespace Malee.List {
	public class ReorderableAttribute : UnityEngine.PropertyAttribute {
	}

	public class ReorderableArray<T> : Malee.ReorderableArray<T> {
	}
}
