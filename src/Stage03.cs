/*
 * Runs one escape stage as a chain of item pickups and uses. A remote opens the ゆめきち head, a cloth
 * wipes dirt, and a star button enables the food machine. Its lever answer serves a rice ball that
 * leads to a card key for the panel lock, which opens the door and ends the stage. IInit wires
 * background-close, lock and ゆめきち callbacks into these handlers, and the public On… methods are
 * the tap and animation-finish entry points. Most steps lock input, run a coroutine with
 * 0.5-second waits, and release the lock one frame after their last text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Malee;
using DG.Tweening;
using EscapeSystem;
using StageExtension;
using System;

public class Stage03 : BaseGameManager {
    /// <summary>
    /// Groups the pickups; every entry of cloths or foods is hidden or shown together, since each
    /// list stands for a single item.
    /// </summary>
    [Serializable]
    public class Item {
        [Reorderable] public BgObjEventList cloths;
        public BgObjEvent remocon;
        public BgObjEvent star;
        [Reorderable] public BgObjEventList foods;
    }

    [SerializeField]
    private Item item;
    private StageBehavior stagebehavior;
    [SerializeField]
    private GameObject back_ui;
    [SerializeField]
    private St3_FoodMachine foodmachine;
    /// <summary>
    /// Index 0 is the arm for the wiped machine and index 1 the arm for the dirty one, matching the
    /// two up views chosen in IFoodMachineSucces.
    /// </summary>
    [SerializeField]
    private List<Animator> arm_animas;
    [SerializeField]
    private SpriteRenderer bg_starbtn;
    [SerializeField]
    private SpriteRenderer bg_food;
    //フードマシンのアンサー
    private List<int> leveranswer = new List<int> { 3,1,1,3};

    /// <summary>
    /// Used by index in IOnFoodCoverOpen: 0 is the closed box, 1 is rendered during the opening,
    /// and 2 is the opened box, so three entries are needed.
    /// </summary>
    [SerializeField]
    [Reorderable]
    private UpObjEventList upfoods;
    //とるとでてくるゆめきち
    [SerializeField]
    [Reorderable]
    private BgObjEventList yumekichi_heads;
    //ふきん
    [SerializeField]
    private Animator dirt_anima;
    /// <summary>
    /// IsRender becomes true once the dirt is wiped, and IFoodMachineSucces reads it to pick the
    /// arm view and animation.
    /// </summary>
    [SerializeField]
    private BgObjEvent dirt;
    //OKボタン
    [SerializeField]
    private BgObjEvent ok_btn;


    //おにぎり2種
    [SerializeField]
    private UpObjEvent food_back;
    /// <summary>
    /// An onigiri counts as eaten when its IsRender is true; food_back appears once all are eaten
    /// and two takuan have been eaten.
    /// </summary>
    [SerializeField]
    [Reorderable]
    private UpObjEventList onigiris;
    [SerializeField]
    [Reorderable]
    private UpObjEventList takuans;

    //パネルロック
    [SerializeField]
    private SpriteLock panellock;
    /// <summary>
    /// Stepped from state 0 to 1 to 2 when the card key is used, so three entries are needed.
    /// </summary>
    [SerializeField]
    [Reorderable]
    private BgObjEventList panels;
    //パネルロックのアンサー
    private List<int> panellock_answer = new List<int> { 0, 4, 7, 5 };
    [SerializeField]
    private Animator door_anima;

    //たくあんのカウント
    private int takuanindex;



    /// <summary>
    /// ゲーム開始
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator IInit() {
        yield return base.IInit();

        //初期背景を設定
        BgMove("廊下", "廊下");

        GetToolBar.SetLocation();

        // stagebehavior is assigned only here, and the handlers below that call it depend on this
        // step having run.
        stagebehavior = gameObject.GetComponentInChildren<StageBehavior>();
        stagebehavior.Init(this);

        //クリア背景
        if (fadetime > 0 && clearanima) {
            // With a fade configured, EventStart is registered as the callback after the fade, so
            // IClear's FadeStart path ends in the same EventStart as its direct path.
            GetClear.FadeInit(fadetime, GetClear.EventStart);
        }

        // IClean runs when the clear screen shows; it clears dust before handing control back
        // through its callback.
        GetClear.OnShow += IClean;

        //どの背景が開かれたか
        OnBgShowEvent += (string bgtag) => {
            OnBgShow(bgtag);
        };

        //どの背景が閉じられたか
        OnBgCloseEvent += (string bgtag) => {
            OnBgClose(bgtag);
        };

        //オブジェクトロジック設定
        stagebehavior.Events.Add("ゆめきち", OnYumekichi);

        //フードマシン
        foodmachine.OnCheck += FoodMachineLockCheck;

        //パネルロック
        panellock.OnCheck += PanelLockCheck;

    }

    /// <summary>
    /// フェード演出終了後処理
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator IFadeEnd() {
        // All toolbar input is locked before the base fade ends, so nothing can be tapped during
        // the opening music and text.
        EventLock(UI.ToolBarType.All, true);

        yield return base.IFadeEnd();

        AudioController.PlayMusic("st1_6");

        yield return CoroutineCommon.Wait(0.5f);

        //開始イベント
        yield return TextWindowEventShow_Stage("開始イベント");

        // The lock is set again after the opening text and released one frame later, so the unlock
        // is the last change made to it.
        EventLock(UI.ToolBarType.All, true);

        yield return null;

        EventLock(UI.ToolBarType.All, false);
    }

    /// <summary>
    /// 観賞完了
    /// </summary>
    /// <param name="action"></param>
    /// <returns></returns>
    IEnumerator IClean(Action action) {
        // Dust is cleaned and one frame passes before the callback runs; a null callback is
        // skipped.
        yield return IDustClean();
        yield return null;
        action?.Invoke();
    }

    /// <summary>
    /// クリアイベント
    /// </summary>
    /// <returns></returns>
    IEnumerator IClear() {
        yield return CoroutineCommon.Wait(0.5f);
        // All up views are closed and input is locked before the clear text, so the ending cannot
        // be interrupted.
        AllBgUpClose();
        GetUpScreen.AllClose();
        EventLock(UI.ToolBarType.All, true);
        yield return TextWindowEventShow_Stage("クリア");
        EventLock(UI.ToolBarType.All, true);
        // The banner is hidden only when an AdManager instance exists.
        if (AdManager.Instance != null) {
            AdManager.Instance.BannerHide();
        }
        stagebehavior.BGMStop();

        // Same condition as in IInit: with a fade, FadeStart reaches EventStart through the
        // registered callback; without one, EventStart runs at once.
        yield return null;
        //クリア演出
        if (fadetime > 0 && clearanima) {
            GetClear.FadeStart();
        } else {
            GetClear.EventStart();
        }
    }

    /// <summary>
    /// どの背景が開かれたか
    /// </summary>
    /// <param name="bgtag"></param>
    void OnBgShow(string bgtag) {
        switch (bgtag) {
        }
    }

    /// <summary>
    /// BGが何か閉じられたら発動
    /// </summary>
    /// <param name="bgtag"></param>
    void OnBgClose(string bgtag) {
        switch (bgtag) {
            // Closing the head view puts the head back to closed; it reopens through
            // OnYumekichiHead or OnYumekichi.
            case "自室のゆめきち頭":
                YumekichiHeadSwitch(false);
                break;
            case "食堂のフードマシンのレバー":
                // Leaving the lever view discards any partial lever input by reinitialising and
                // clearing the machine.
                foodmachine.Init();
                foodmachine.Clear();
                break;
        }
    }

    /// <summary>
    /// Upオブジェクトの説明テキスト設定
    /// </summary>
    void SetItemUpSerif() {
    }

    /// <summary>
    /// 移動ボタン表示チェック
    /// </summary>
    protected override void MoveButtonSwitch() {
        stagebehavior.ArrowButtonCheck();
    }

    /// <summary>
    /// ゆめきち
    /// </summary>
    void OnYumekichi() {
        // With the remote selected, the head-opening sequence runs; otherwise the head view opens
        // only if st3_remocon shows the remote has already been used.
        if (GetItem.SelectedItem == "リモコン") {
            StartCoroutine(IYumekichiHeadOpen());
        } else if (Session.GetBool("st3_remocon")) {
            stagebehavior.OnBgUpShow("自室のゆめきち頭");
        }
    }

    /// <summary>
    /// ぞうきん取得
    /// </summary>
    public void OnGetCloth() {
        for (int i = 0; i < item.cloths.Count; i++) {
            item.cloths[i].IsActive = false;
        }
        GetItem.ItemGet("st03_item_Towel", "布");
        GetUpScreen.Show("布");
        TextWindowShow_Stage("布ゲット");
    }

    /// <summary>
    /// ぞうきん使用
    /// </summary>
    public void OnUseCloth() {
        // Acts only when the cloth is the selected item: the cloth is consumed and the dirt
        // animation plays with input locked.
        if (GetItem.SelectedItem == "布") {
            GetItem.ItemUsed("布");
            GetUpScreen.RemoveUpObj("布");

            EventLock(true, true);

            dirt_anima.Play("start");
        }
    }

    /// <summary>
    /// 布で汚れふく
    /// </summary>
    public void DirtAnimaFinish() {
        // Marks the dirt as wiped, which later makes IFoodMachineSucces choose the arm at index 0.
        dirt.IsRender = true;

        StartCoroutine(IDirtAnimaFinish());
    }

    IEnumerator IDirtAnimaFinish() {
        yield return CoroutineCommon.Wait(0.5f);
        yield return TextWindowEventShow_Stage("汚れをふきんで拭く");

        EventLock(true, true);

        yield return null;

        EventLock(false, true);
    }

    /// <summary>
    /// リモコン取得
    /// </summary>
    public void OnGetRemocon() {
        item.remocon.IsActive = false;
        GetItem.ItemGet("st03_item_Remortcontrl_L", "リモコン");
        GetUpScreen.Show("リモコン");
        TextWindowShow_Stage("リモコンをゲット");
    }

    /// <summary>
    /// リモコン使用
    /// </summary>
    public void OnRemoCon() {
        // The remote does something only on the "自室" background; anywhere else it shows the common
        // nothing-happens text.
        if (GetBgObj.GetBgTag == "自室") {
            StartCoroutine(IYumekichiHeadOpen());
        } else {
            TextWindowShow_Common("何も起きない");
        }
    }

    IEnumerator IYumekichiHeadOpen() {
        // This flag lets later taps on Yumekichi reopen the head without the item.
        Session.SetBool("st3_remocon", true);
        GetItem.ItemUsed("リモコン");
        // Other up views are closed and input is locked before the sound, so after 0.5 s the head
        // view opens with no other up view on screen.
        GetUpScreen.AllClose();
        EventLock(true, true);

        AudioController.Play("decision3");
        yield return CoroutineCommon.Wait(0.5f);
        AllBgUpClose();
        stagebehavior.OnBgUpShow("自室のゆめきち頭");
        EventLock(true, true);

        yield return CoroutineCommon.Wait(0.5f);
        // The head opens 0.5 s after its view appears; the cover sound plays inside
        // YumekichiHeadSwitch.
        YumekichiHeadSwitch(true);

        yield return null;
        EventLock(false, true);
    }

    public void OnYumekichiHead() {
        // Tapping the head reopens it only after the remote has been used.
        if (Session.GetBool("st3_remocon")) {
            YumekichiHeadSwitch(true);
        }
    }

    /// <summary>
    /// ゆめきち頭切り替え
    /// </summary>
    /// <param name="isopen"></param>
    void YumekichiHeadSwitch(bool isopen) {
        if (isopen) {
            AudioController.Play("cover-open");
        }

        // Entry 0 is the closed head and entry 1 the open one; only opening plays a sound.
        yumekichi_heads[0].IsActive = !isopen;
        yumekichi_heads[1].IsActive = isopen;
    }

    /// <summary>
    /// 星ボタン取得
    /// </summary>
    public void OnGetStar() {
        // The star's IsRender is set and its collider turned off, so it cannot be tapped again.
        item.star.IsRender = true;
        item.star.IsColl = false;
        GetItem.ItemGet("st03_item_HoshigataSwitch", "星ボタン");
        GetUpScreen.Show("星ボタン");
        TextWindowShow_Stage("星ボタンをゲット");
    }

    /// <summary>
    /// 星ボタン使用
    /// </summary>
    public void OnUseStar() {
        if (GetItem.SelectedItem == "星ボタン") {
            AudioController.Play("dvd-case-open1");
            // Using the star hides its background sprite and ok_btn, and IUseStar then activates
            // the food machine's own ok object after 0.5 s.
            bg_starbtn.enabled = false;
            ok_btn.IsActive = false;
            GetItem.ItemUsed("星ボタン");
            GetUpScreen.RemoveUpObj("星ボタン");

            EventLock(true, true);

            StartCoroutine(IUseStar());
        }
    }

    IEnumerator IUseStar() {
        yield return CoroutineCommon.Wait(0.5f);
        foodmachine.ok.IsActive = true;
        yield return TextWindowEventShow_Stage("星ボタンをセット");

        EventLock(true, true);

        yield return null;

        EventLock(false, true);
    }

    /// <summary>
    /// フードマシンロックをとく判定
    /// </summary>
    /// <param name="values"></param>
    void FoodMachineLockCheck(List<int> values) {
        // The lever values are compared with leveranswer, { 3, 1, 1, 3 }; a mismatch resets the
        // machine and shows the incorrect text.
        if (MyExtention.ListEqual(values, leveranswer)) {
            foodmachine.IsAnswer = true;
            back_ui.SetActive(true);
            EventLock(true, true);
            StartCoroutine(IFoodMachineSucces());
        } else {
            foodmachine.Init();
            foodmachine.Clear();
            TextWindowShow_Common("不正解");
        }
    }

    IEnumerator IFoodMachineSucces() {
        yield return CoroutineCommon.Wait(0.5f);

        OnBgUpClose();


        //フードマシン内のAROUND-ボタンで、フードが出てくる処理。

        //失敗している場合のみ、汚れ回避用のアニメーションが走る
        EventLock(true, true);
        int index = 0;
        // index picks both the up view and the arm_animas entry: wiped dirt (IsRender true) gives
        // 0 and the plain arm view, unwiped gives 1 and the dirty view.
        if(dirt.IsRender) {
            stagebehavior.OnBgUpShow("フードマシンのアーム");
        } else {
            index = 1;
            stagebehavior.OnBgUpShow("フードマシンのアーム(汚れ)");
        }

        EventLock(true, true);

        yield return CoroutineCommon.Wait(0.5f);

        AudioController.Play("autoarm");
        arm_animas[index].Play("start");
    }

    public void ArmAnimaFinish() {
        // The served food is shown at once; the food pickups become active only after the up view
        // closes.
        bg_food.enabled = true;

        StartCoroutine(IArmAnimaFinish());
    }

    IEnumerator IArmAnimaFinish() {        
        yield return CoroutineCommon.Wait(0.5f);

        OnBgUpClose();

        EventLock(true, true);

        for (int i = 0; i < item.foods.Count; i++) {
            item.foods[i].IsActive = true;
        }

        yield return null;

        EventLock(false, true);
    }

    /// <summary>
    /// おにぎり取得
    /// </summary>
    public void OnGetFood() {
        // Taking the food hides its background sprite and every food pickup, and gives the closed
        // onigiri.
        bg_food.enabled = false;
        for (int i = 0; i < item.foods.Count; i++) {
            item.foods[i].IsActive = false;
        }

        GetItem.ItemGet("st03_item_Onigiri", "おにぎり(閉)");
        GetUpScreen.Show("おにぎり(閉)");
        TextWindowShow_Stage("おにぎりをゲット");
    }

    /// <summary>
    /// 食べ物箱を開ける
    /// </summary>
    public void OnFoodCoverOpen() {
        EventLock(true, true);

        StartCoroutine(IOnFoodCoverOpen());
    }

    IEnumerator IOnFoodCoverOpen() {
        yield return CoroutineCommon.Wait(0.5f);
        upfoods[1].IsRender = true;
        yield return CoroutineCommon.Wait(0.5f);

        upfoods[0].IsActive = false;
        upfoods[1].IsActive = false;
        upfoods[2].IsActive = true;

        yield return CoroutineCommon.Wait(0.5f);

        // The closed onigiri is replaced by the open one in the inventory and on the up screen.
        GetItem.ItemUsed("おにぎり(閉)");
        GetItem.ItemGet("st03_item_Onigiri", "おにぎり");
        GetUpScreen.Show("おにぎり");
        GetUpScreen.RemoveUpObj("おにぎり(閉)");

        EventLock(true, true);
        yield return null;
        EventLock(false, true);
    }

    /// <summary>
    /// おにぎり食べる
    /// </summary>
    public void OnOnigiri(int index) {
        AudioController.Play("sweet-eat1");

        onigiris[index].IsRender = true;
        onigiris[index].IsColl = false;

        //表示チェック
        bool isfinish_onigiri = false;
        // isfinish_onigiri ends true only when every onigiri is eaten; the loop stops at the first
        // uneaten one, and an empty list leaves it false.
        for(int i=0;i< onigiris.Count;i++) {
            isfinish_onigiri = onigiris[i].IsRender;
            if(!isfinish_onigiri) {
                break;
            }
        }

        //透明の食べもの表示チェック
        if(isfinish_onigiri && takuanindex >= 2) {
            food_back.IsActive = true;
        }
    }

    /// <summary>
    /// たくあんを食べる
    /// </summary>
    public void OnTakuan() {
        //おにぎり全部食べちゃったら食べれなくする
        if(takuanindex >= 2 || food_back.IsActive) {
            return;
        }

        // takuanindex counts the takuan eaten and the guard above stops it at 2, so takuans needs
        // two entries. Example: the second tap renders takuans[1] and raises takuanindex to 2, and
        // if every onigiri is eaten, food_back appears.
        AudioController.Play("sweet-eat1");

        //たくあん
        takuans[takuanindex].IsRender = true;
        takuanindex++;

        //表示チェック
        bool isfinish_onigiri = false;
        for (int i = 0; i < onigiris.Count; i++) {
            isfinish_onigiri = onigiris[i].IsRender;
            if (!isfinish_onigiri) {
                break;
            }
        }

        //透明の食べもの表示チェック
        if (isfinish_onigiri && takuanindex >= 2) {
            food_back.IsActive = true;
        }
    }

    /// <summary>
    /// おにぎりの裏を表示
    /// </summary>
    public void OnFoodSwitch() {
        GetUpScreen.Show("おにぎり(裏)");
    }

    /// <summary>
    /// カードキー取得
    /// </summary>
    public void OnGetCard() {
        // The card key replaces the onigiri, and both the onigiri and its back view are removed
        // from the up screen.
        GetItem.ItemUsed("おにぎり");
        GetItem.ItemGet("st03_item_CardKey_gear", "カード");
        GetUpScreen.Show("カード");
        GetUpScreen.RemoveUpObj("おにぎり", "おにぎり(裏)");
        TextWindowShow_Stage("カードキーをゲット");
    }

    /// <summary>
    /// カードキー使用
    /// </summary>
    public void OnUseCardKey(BgObjEvent obj) {
        if (GetItem.SelectedItem == "カード") {
            GetItem.ItemUsed("カード");
            GetUpScreen.RemoveUpObj("カード");
            // The tapped reader's collider is turned off, so the card cannot be used on it twice.
            obj.IsColl = false;

            EventLock(true, true);

            StartCoroutine(IUseCardKey());
        }
    }

    IEnumerator IUseCardKey() {
        AudioController.Play("button33");

        yield return CoroutineCommon.Wait(0.5f);
        // The panel advances from state 0 to 1 to 2 in 0.5 s steps before input is unlocked.
        panels[0].IsActive = false;
        panels[1].IsActive = true;

        yield return CoroutineCommon.Wait(0.5f);
        panels[1].IsActive = false;
        panels[2].IsActive = true;

        yield return null;
        EventLock(false, true);
    }


    /// <summary>
    /// ロックの答えチェック
    /// </summary>
    void PanelLockCheck(List<int> values) {
        // Only a match with panellock_answer, { 0, 4, 7, 5 }, is handled; it opens the door view
        // and then plays the door animation.
        if (MyExtention.ListEqual(values, panellock_answer)) {
            EventLock(true, true);
            StartCoroutine(IPanelSucces());
        }
    }

    IEnumerator IPanelSucces() {
        AudioController.Play("panel_succes");
        yield return CoroutineCommon.Wait(0.5f);
        stagebehavior.OnBgUpShow("食堂のドア");

        EventLock(true, true);

        yield return CoroutineCommon.Wait(0.5f);
        AudioController.Play("door");
        door_anima.Play("st3_open");
    }

    public void DoorOpenAnimaFinish() {
        // The clear sequence runs through CoroutineCommon.Start.
        CoroutineCommon.Start(IClear());
    }
}
