/*
 * Dialogue window that shows one line chosen by level and call tag from a dialogue table. Closing
 * hides the window and, inside a stage, clears the scene lock and both tool bar locks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UI;

/// <summary>
/// セリフのウィンドウ。セリフはResources/dialogue(level calltag line)から読む。
/// </summary>
public class UITextWindow : MonoBehaviour {
	[SerializeField]
	UILabel label;

	//ステージ外ではnull
	BaseGameManager manager;
	static Dictionary<string, string> lines;

	public bool IsActive { get { return gameObject.activeSelf; } }

	public void Init(BaseGameManager _manager) {
		manager = _manager;
		// The window starts hidden.
		gameObject.SetActive(false);
	}

	public void Show(string level, string calltag) {
		gameObject.SetActive(true);
		label.text = GetLine(level, calltag);
	}

	//ステージ外(OP,ED)用。閉じられるまで待つ
	public IEnumerator OnGameOutShow(string level, string calltag) {
		Show(level, calltag);
		yield return new WaitWhile(() => IsActive);
	}

	//タップで閉じる
	public void OnClose() {
		if (!IsActive) {
			return;
		}
		AudioController.Play("btn");
		OnClose_NoSound();
	}

	//閉じると入力ロックも解ける
	public void OnClose_NoSound() {
		if (!IsActive) {
			return;
		}
		gameObject.SetActive(false);
		if (manager != null) {
			manager.EventLock(false);
			manager.EventLock(ToolBarType.All, false);
		}
	}

	/// <summary>
	/// The table is loaded once and shared statically. Each row maps level and calltag, joined by a
	/// tab, to its third column, and later rows replace earlier ones. An unknown pair shows the
	/// call tag itself.
	/// </summary>
	static string GetLine(string level, string calltag) {
		if (lines == null) {
			lines = new Dictionary<string, string>();
			foreach (string[] cols in PublicMethod.LoadTable("dialogue")) {
				if (cols.Length >= 3) {
					lines[cols[0] + "\t" + cols[1]] = cols[2];
				}
			}
		}
		string s;
		return lines.TryGetValue(level + "\t" + calltag, out s) ? s : calltag;
	}
}
