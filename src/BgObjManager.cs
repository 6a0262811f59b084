/*
 * Tracks the current room's tag and name plus a stack of open background UP tags. It mirrors the
 * topmost UP into a label, or the room tag when no UP is open.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 今いる部屋と開いている背景UPの管理。UPの開閉で表示中の場所をラベルに出す。
/// </summary>
public class BgObjManager : MonoBehaviour {
	[SerializeField]
	UILabel label;

	BaseGameManager manager;
	//開いているUP(最後が一番上)
	List<string> ups = new List<string>();

	public string GetBgTag { get; private set; }
	public string GetBgName { get; private set; }
	//部屋を動けなくする(最終ステージのクリア後)
	public bool IsCollLock { get; set; }
	//背景に被さるものがある
	public bool IsColl { get { return IsCollLock || manager.GetUpScreen.IsActive; } }
	public bool IsUp { get { return ups.Count > 0; } }

	public void Init(BaseGameManager _manager) {
		manager = _manager;
		GetBgTag = string.Empty;
		GetBgName = string.Empty;
	}

	public void Move(string leveltag, string stagetag) {
		GetBgName = leveltag;
		GetBgTag = stagetag;
	}

	public void Up(string bgtag) {
		ups.Add(bgtag);
		label.text = bgtag;
	}

	//一番上のUPを閉じてそのタグを返す
	public string Close() {
		string bgtag = ups[ups.Count - 1];
		ups.RemoveAt(ups.Count - 1);
		// After popping, the label falls back to the next UP down, or to the room tag once the
		// stack is empty.
		label.text = IsUp ? ups[ups.Count - 1] : GetBgTag;
		return bgtag;
	}
}
