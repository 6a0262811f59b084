/*
 * Keeps the held items in pick-up order along with one selected index, and rewrites the label
 * after each change. Tags are unique, so picking up a tag already held does nothing. Tapping an
 * unselected slot selects it; tapping the selected slot again closes all UP screens and shows that
 * item's UP.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UI;

/// <summary>
/// アイテムバー。持っているアイテムと選択中のアイテムをラベルに出す。
/// </summary>
public class ItemManager : MonoBehaviour {
	[SerializeField]
	UILabel label;

	BaseGameManager manager;
	List<ItemInfo> items = new List<ItemInfo>();
	/// <summary>
	/// -1 means nothing is selected.
	/// </summary>
	int selected = -1;

	//選択中のアイテムのUPタグ(無ければ空)
	public string SelectedItem { get { return selected >= 0 ? items[selected].UpObjTag : string.Empty; } }

	public void Init(BaseGameManager _manager) {
		manager = _manager;
	}

	//issoundは入手音(戻ってきたアイテムは鳴らさない)
	public void ItemGet(string sprite, string uptag, bool issound = true) {
		if (items.Exists(i => i.UpObjTag == uptag)) {
			return;
		}
		items.Add(new ItemInfo(sprite, uptag));
		if (issound) {
			AudioController.Play("item_get");
		}
		Refresh();
	}
	public void ItemGet(ItemInfo info, bool issound) {
		ItemGet(info.SpriteName, info.UpObjTag, issound);
	}

	public void ItemUsed(params string[] uptags) {
		string selectedtag = SelectedItem;
		// The selection is tracked by tag, so removing other items keeps it selected at its new
		// index; if the selected item itself was removed, FindIndex gives -1.
		items.RemoveAll(i => System.Array.IndexOf(uptags, i.UpObjTag) >= 0);
		selected = items.FindIndex(i => i.UpObjTag == selectedtag);
		Refresh();
	}

	//選択を外す(アイテムは残す)
	public void ItemUsedToFrame(string uptag) {
		if (SelectedItem == uptag) {
			selected = -1;
			Refresh();
		}
	}

	public void ItemTexChange(string sprite, string uptag) {
		ItemInfo info = items.Find(i => i.UpObjTag == uptag);
		if (info != null) {
			info.SpriteName = sprite;
		}
	}

	//スロットのタップ。選択中をもう一度タップでUP表示
	public void OnSlot(int index) {
		if (manager.GetToolBar.IsLock(ToolBarType.All) || index < 0 || index >= items.Count) {
			return;
		}
		if (selected == index) {
			manager.GetUpScreen.AllClose();
			manager.GetUpScreen.Show(items[index].UpObjTag);
		} else {
			selected = index;
			Refresh();
		}
	}

	//全部消す(クリア時)
	public void AllDelete() {
		if (items.Count == 0) {
			return;
		}
		items.Clear();
		selected = -1;
		Refresh();
	}

	void Refresh() {
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < items.Count; i++) {
			string tag = items[i].UpObjTag;
			// Example: items A and B with B selected give "0:A 1:[B]".
			sb.Append(i).Append(':').Append(i == selected ? "[" + tag + "]" : tag).Append(' ');
		}
		label.text = sb.ToString().TrimEnd();
	}
}
