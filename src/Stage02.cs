/*
 * Runs the second stage's memory-card puzzle on top of BaseGameManager. IInit starts in the
 * corridor, wires the clear screen and background handlers, and routes the PC text input's
 * end-edit to PCLockCheck. Inserting the no-data card into the PC opens the password input, and
 * entering DOWN opens the PC cover, after which the slot holds a data card that
 * Retry_GetMemoryCard hands over. Either card can go into the ladder lock, but only the data card
 * lowers the ladder and runs IClear, ending the stage. Session flags record the first input, the
 * first cover opening and whether the data card was taken.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

using Malee;
using EscapeSystem;
using AdExtension;
using UI;
using DG.Tweening;

[RequireComponent(typeof(StageBehavior))]
public class Stage02 : BaseGameManager
{
	[SerializeField]
	Item item;

	StageBehavior stagebehavior;

	[SerializeField, Reorderable]
	StageExtension.BgObjEventList memorys;
	[SerializeField]
	BgObjEvent memory_down;
	/// <summary>
	/// Index 0 is the no-data card and index 1 the data card; UseMemoryCard, OnLadderLock and
	/// ICardIn depend on this order.
	/// </summary>
	List<ItemInfo> memoryinfos = new List<ItemInfo>()
	{
		new ItemInfo("st02_item_Card_nodata", "メモリーカード(データ無し)"),
		new ItemInfo("st02_item_Card_DOWN", "メモリーカード(データ有り)"),
	};

	[SerializeField]
	UIInputUGUI pclock;
	[SerializeField]
	St2_PCCover pccover;
	/// <summary>
	/// Compared against the upper-cased input, so down or Down also pass.
	/// </summary>
	string pclockanswer = "DOWN";

	/// <summary>
	/// Indexes 0 and 1 show the inserted card and index 2 is the shared follow-up, so at least
	/// three entries are needed.
	/// </summary>
	[SerializeField, Reorderable]
	StageExtension.BgObjEventList ladderlocks;
	[SerializeField]
	BgObjEvent ladder;
	[SerializeField]
	SpriteRenderer bg_ladder;








	protected override IEnumerator IInit()
	{
		yield return base.IInit();

		BgMove("通路", "通路");
		GetToolBar.SetLocation();

		stagebehavior = gameObject.GetComponentInChildren<StageBehavior>();
		stagebehavior.Init(this);

		if(fadetime > 0 && clearanima)
		{
			GetClear.FadeInit(fadetime, GetClear.EventStart);
		} //f

		GetClear.OnShow += IClean;
		OnBgShowEvent += OnBgShow;
		OnBgCloseEvent += OnBgClose;

		stagebehavior.Events.Add("ゆめきち", OnYumekichi);
		pclock.OnEndEdit += PCLockCheck;
	} //func

	protected override IEnumerator IFadeEnd()
	{
		EventLock(ToolBarType.All, true);
		yield return base.IFadeEnd();

		AudioController.PlayMusic("st1_6");
		yield return CoroutineCommon.Wait(0.5f);
		yield return TextWindowEventShow_Stage("開始イベント");

		EventLock(ToolBarType.All, true);

		yield return null;
		EventLock(ToolBarType.All, false);
	} //func


	IEnumerator IClean(Action action)
	{
		yield return IDustClean();

		yield return null;
		if(action != null) action();
	} //func

	IEnumerator IClear()
	{
		yield return CoroutineCommon.Wait(0.5f);

		//背景UPのクローズ（全て）
		AllBgUpClose();

		//道具UP内のUPを閉じる."false"はobjcountの初期化を図らない
		GetUpScreen.AllClose(false);

		//ツールバー全体ロック
		EventLock(ToolBarType.All, true);

		yield return TextWindowEventShow_Stage("クリア");

		//ツールバー全体ロック
		EventLock(ToolBarType.All, true);

		if(AdManager.Instance != null)
		{
			AdManager.Instance.BannerHide();
		} //if

		stagebehavior.BGMStop();
		yield return null;

		if(fadetime > 0 && clearanima)
		{
			GetClear.FadeStart();
		} //if
		else
		{
			GetClear.EventStart();
		} //el
	} //func

	void OnBgShow(string bgtag)
	{

	} //func

	void OnBgClose(string bgtag)
	{
		//PCカバーが閉まったとき
		if(bgtag == "自室のPC")
		{
			// Closing the PC up view rewinds the cover animator to wait.
			pccover.Init();
		} //if
	} //func


	void SetItemUpSerif()
	{
	} //func

	protected override void MoveButtonSwitch()
	{
		stagebehavior.ArrowButtonCheck();
	} //func



	void OnYumekichi()
	{
		
	} //func


	//PCカバー
	public void OnGetMemoryCard()
	{
		item.memory.IsActive = false;
		GetItem.ItemGet(memoryinfos[0], true);
		GetUpScreen.Show(memoryinfos[0].UpObjTag);
		TextWindowShow_Stage("メモリーカードゲット");
	} //

	/// <summary>
	/// With memory_down shown, the data card is waiting in the slot and is collected. Otherwise a
	/// card is inserted only while memorys[1] is hidden, so taps are ignored while the slot already
	/// shows a card.
	/// </summary>
	public void OnPC_MemoryCard()
	{
		//データ有りカードはいったことあるよ
		if(memory_down.IsRender)
		{
			Retry_GetMemoryCard();
		} //if

		//データ有りカードはいったことないよ
		else if(!memorys[1].IsRender)
		{
			UseMemoryCard();
		} //elif
	} //func

	void UseMemoryCard()
	{
		//選択したアイテムがメモリーカードじゃないなら
		if(GetItem.SelectedItem != memoryinfos[0].UpObjTag)
		{
			TextWindowShow_Common("PCの差込口");
			return;
		} //if

		//メモリーカードを消す
		GetItem.ItemUsed(memoryinfos[0].UpObjTag);
		GetUpScreen.RemoveUpObj(memoryinfos[0].UpObjTag);

		// The first insertion plays the introduction coroutine; later ones go straight to showing
		// the slot and enabling the input.
		if(!Session.GetBool("st2_first_pcinput"))
		{
			EventLock(true, true);
			StartCoroutine(IPCInput());
		} //if
		else
		{
			if(GetTextWindow.IsActive) GetTextWindow.OnClose_NoSound();
			EventLock(ToolBarType.All, true);
			for(int i = 0; i < memorys.Count; i++)
			{
				memorys[i].IsRender = true;
			} //for
			pclock.IsActive = true;
		} //el
	} //func

	IEnumerator IPCInput()
	{
		// Set first so that a retry after a wrong password takes the direct path in UseMemoryCard.
		Session.SetBool("st2_first_pcinput", true);
		yield return CoroutineCommon.Wait(0.25f);

		for(int i = 0; i < memorys.Count; i++)
		{
			memorys[i].IsRender = true;
		} //for
		yield return CoroutineCommon.Wait(0.25f);

		yield return TextWindowEventShow_Stage("ワード入力");

		EventLock(ToolBarType.All, true);

		//ユーザーがパスワードを入力するクラスを使用させる
		pclock.IsActive = true;
	} //func

	void PCLockCheck(string changevalue, string endvalue)
	{
		// The input is hidden first on every outcome. Example: down becomes DOWN and opens the
		// cover, while an empty value or any other text goes to PCInput_Error.
		pclock.IsActive = false;

		//消してたらもしくはクローズボタンを押したら
		if(string.IsNullOrEmpty(endvalue))
		{
			PCInput_Error();
		} //if

		//入力を正解したら
		else if(endvalue.ToUpper() == pclockanswer)
		{
			EventLock(ToolBarType.All, true);
			EventLock(true, true);
			// Toolbar and events stay locked while the cover opens.
			pccover.OnOpen();
		} //elif

		//入力が不正解だったら
		else
		{
			PCInput_Error();
		} //el
	} //func

	void PCInput_Error()
	{
		// The password input stays hidden, so the card has to be inserted again to retry.
		AudioController.Play("panel_error");

		//カードを返還し、スロットを閉じ、ツールバーを開く
		GetItem.ItemGet(memoryinfos[0], false);
		for(int i = 0; i < memorys.Count; i++)
		{
			memorys[i].IsRender = false;
		} //for
		TextWindowShow_Common("不正解");

		EventLock(ToolBarType.All, false);
	} //func

	//開くアニメーションが終わった時
	public void PCCoverOpenFinish()
	{
		// Only the first opening runs the success sequence; later openings through OnPCCover just
		// animate.
		if(!Session.GetBool("st2_first_pccover"))
		{
			Session.SetBool("st2_first_pccover", true);
			StartCoroutine(IPCInput_Succes());
		} //if
	} //func

	IEnumerator IPCInput_Succes()
	{
		AudioController.Play("panel_succes");
		yield return CoroutineCommon.Wait(0.5f);
		pclock.IsActive = false;
		EventLock(ToolBarType.All, false);
		EventLock(true, true);
		yield return CoroutineCommon.Wait(0.5f);
		AudioController.Play("Click");
		// Swapping memorys[1] for memory_down makes the next OnPC_MemoryCard tap call
		// Retry_GetMemoryCard.
		memorys[1].IsRender = false;
		memory_down.IsRender = true;
		yield return TextWindowEventShow_Stage("データ有りカードゲット");
		EventLock(true, true);

		yield return null;
		EventLock(false, true);
	} //func

	void Retry_GetMemoryCard()
	{
		// This flag lets OnPCCover open the cover again later, and the slot objects also lose
		// their colliders so the slot stops reacting.
		Session.SetBool("st2_memory_down_get", true);
		for(int i = 0; i < memorys.Count; i++)
		{
			memorys[i].IsRender = false;
			memorys[i].IsColl = false;
		} //for

		memory_down.IsRender = false;

		GetItem.ItemGet(memoryinfos[1], true);
		GetUpScreen.Show(memoryinfos[1].UpObjTag);
	} //func

	public void OnPCCover()
	{
		if(Session.GetBool("st2_memory_down_get"))
		{
			pccover.OnOpen();
		} //if
	} //func


	public void OnLadderLock()
	{
		// iscard ends true only when the selected item matches one of the two card tags, and the
		// break keeps later entries from resetting it; any other selection does nothing.
		bool iscard = false;
		string selItem = GetItem.SelectedItem;
		for(int i = 0; i < memoryinfos.Count; i++)
		{
			iscard = (memoryinfos[i].UpObjTag == selItem);
			if(iscard) break;
		} //for

		//カードだったら
		if(iscard)
		{
			AudioController.Play("autodoor-open1");
			GetItem.ItemUsed(selItem);
			GetUpScreen.RemoveUpObj(selItem);

			EventLock(true, true);

			if(selItem == memoryinfos[0].UpObjTag)
			{
				StartCoroutine(ICardIn(0));
			} //if

			else if(selItem == memoryinfos[1].UpObjTag)
			{
				StartCoroutine(ICardIn(1));
			} //elif
		} //if
	} //func

	IEnumerator ICardIn(int index)
	{
		ladderlocks[index].IsActive = true;
		yield return CoroutineCommon.Wait(0.5f);

		//データ無しは挿入するがはしごを降ろさないイベント
		if(index == 0)
		{
			// The no-data card is shown going in, then handed back to the inventory without
			// opening its up view, and the lock stays shut.
			ladderlocks[index].IsActive = false;
			ladderlocks[2].IsActive = true;
			yield return CoroutineCommon.Wait(0.5f);
			yield return TextWindowEventShow_Stage("データ無しカード挿入");
			EventLock(true, true);
			GetItem.ItemGet(memoryinfos[0], false);
			ladderlocks[2].IsActive = false;
			yield return null;
			EventLock(false, true);
		} //if

		else
		{
			ladderlocks[index].IsActive = false;
			ladderlocks[2].IsActive = true;

			yield return CoroutineCommon.Wait(0.5f);
			// The data card opens the ladder up view, shows the ladder in the room and ends the
			// stage through IClear.
			stagebehavior.OnBgUpShow("食堂のハシゴ");
			EventLock(true, true);
			yield return CoroutineCommon.Wait(0.5f);
			AudioController.Play("jail-door-close1");

			ladder.IsRender = true;
			bg_ladder.enabled = true;
			yield return CoroutineCommon.Wait(0.5f);
			yield return TextWindowEventShow_Stage("データ有りカード挿入");
			EventLock(true, true);
			yield return IClear();
		} //el
	} //func

	public void OnLadder()
	{
		TextWindowShow_Stage("はしご降ろさないと");
	} //func


	[System.Serializable]
	public class Item
	{
		public BgObjEvent memory;
	} //class
} //class
