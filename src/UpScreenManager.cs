/*
 * Keeps a stack of close-up tags. Show pushes a tag and puts it on the label. Close pops the top
 * tag, relabels or hides the label, and passes the popped tag to OnClose. After every change
 * SetCamera turns the close-up camera on exactly while the stack is non-empty, so Init must run
 * first to set manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 道具UPスクリーン。UPのタグをラベルに出す。閉じるとOnCloseにタグを渡す。
/// </summary>
public class UpScreenManager : MonoBehaviour {
	[SerializeField]
	UILabel label;

	BaseGameManager manager;
	//表示中のUP(最後が一番上)
	List<string> shows = new List<string>();

	public event Action<string> OnClose;

	public bool IsActive { get { return shows.Count > 0; } }
	//UPスクリーンに被さるものがある
	public bool IsColl { get; set; }
	public string GetUpObjTag { get { return IsActive ? shows[shows.Count - 1] : string.Empty; } }

	public void Init(BaseGameManager _manager) {
		manager = _manager;
		label.gameObject.SetActive(false);
		SetCamera();
	}

	public void Show(string uptag) {
		// Showing the tag already on top is ignored, but a tag lower in the stack is pushed again
		// as a duplicate.
		if (GetUpObjTag == uptag) {
			return;
		}
		shows.Add(uptag);
		label.gameObject.SetActive(true);
		label.text = uptag;
		SetCamera();
	}

	//一番上のUPを閉じる
	public void Close() {
		if (!IsActive) {
			return;
		}
		string uptag = GetUpObjTag;
		shows.RemoveAt(shows.Count - 1);
		if (IsActive) {
			label.text = GetUpObjTag;
		} else {
			label.gameObject.SetActive(false);
		}
		SetCamera();
		if (OnClose != null) {
			OnClose(uptag);
		}
	}

	//全て閉じる。falseはobjcountの初期化をしない(ここではUPを数に持たないので同じ)
	public void AllClose(bool isinit = true) {
		while (IsActive) {
			Close();
		}
	}

	//使ったアイテムのUPオブジェクトを消す
	public void RemoveUpObj(params string[] uptags) {
		foreach (string uptag in uptags) {
			while (GetUpObjTag == uptag) {
				Close();
			}
			shows.Remove(uptag);
		}
	}

	void SetCamera() {
		manager.GetCameraCon.GetUpCamera.IsActive = IsActive;
	}
}
