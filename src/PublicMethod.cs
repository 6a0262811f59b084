using System;
using System.Text;

public static class PublicMethod {
	//文字列の連結
	public static string StringBuild(params object[] values) {
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < values.Length; i++) {
			sb.Append(values[i]);
		}
		return sb.ToString();
	}

	//URL用にエスケープ
	public static string MyEscapeURL(string url) {
		return Uri.EscapeDataString(url);
	}
}
