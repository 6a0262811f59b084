/*
 * Shared helpers for joining values into a string, reading a tab-separated text asset from
 * Resources, and escaping text for URLs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class PublicMethod {
	//文字列の連結
	public static string StringBuild(params object[] values) {
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < values.Length; i++) {
			sb.Append(values[i]);
		}
		return sb.ToString();
	}

	//Resourcesのタブ区切りデータ (1行ずつ、列に分けて)
	public static List<string[]> LoadTable(string name) {
		List<string[]> rows = new List<string[]>();
		TextAsset text = Resources.Load<TextAsset>(name);
		if (text != null) {
			foreach (string line in text.text.Split('\n')) {
				// A missing asset gives an empty list. A trailing newline yields a final row with
				// one empty column.
				rows.Add(line.TrimEnd('\r').Split('\t'));
			}
		}
		return rows;
	}

	//URL用にエスケープ
	public static string MyEscapeURL(string url) {
		return Uri.EscapeDataString(url);
	}
}
