using System.Collections.Generic;
using System.Linq;

public static class MyExtention {
	//同じ順に同じ値か (MyExtention.ListEqual(a, b) でも a.ListEqual(b) でも)
	public static bool ListEqual<T>(this List<T> a, List<T> b) {
		if (a == null || b == null) {
			return a == b;
		}
		return a.SequenceEqual(b);
	}

	//ビットが立っているか (LayerMaskの判定)
	public static bool HasFlag(this int value, int flag) {
		return (value & flag) == flag;
	}
}
