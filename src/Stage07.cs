/*
 * Runs one escape-game stage on top of BaseGameManager. IInit finds the child StageBehavior and
 * hooks background, dialogue and left-PC events, and the public On* handlers, wired to scene
 * objects, move the puzzle forward. Progress runs from picking up the driver and keyboard, through
 * screwing the storage with the matching driver and entering the left-PC code, to the gravity
 * button, the laser gun on the door chain and the door animation, which leads to IClear. Render
 * and collider flags on serialized objects double as progress markers, and most steps lock input
 * with EventLock until a coroutine ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using EscapeSystem;
using UI;
using AdExtension;
using AdExtension.SmartPhone;
using Malee;

/// <summary>
/// ステージ07クラス
/// </summary>
public class Stage07 : BaseGameManager {
    // アイテム関係
    [SerializeField]
    private Item item;
    /// <summary>
    /// Pick-up objects in the scene. The drivers here are the background copies hidden on pick-up,
    /// separate from the drivers list below, whose entries 0 and 1 track which driver variant is
    /// selected.
    /// </summary>
    [Serializable]
    public class Item {
        public BgObjEvent keybord;
        public BgObjEvent lasergun;
        [Reorderable]
        public StageExtension.BgObjEventList drivers;
    }

    // ステージ動作クラス
    private StageBehavior stagebehavior;

    // 電動ドライバー関係
    [SerializeField, Reorderable]
    private StageExtension.UpObjEventList drivers;

    // 背景ストラージ
    [SerializeField, Reorderable]
    private StageExtension.SpriteRenderList bg_strages;
    [SerializeField, Reorderable]
    private StageExtension.BgObjEventList strages;
    [SerializeField, Reorderable]
    private StageExtension.BgObjEventList strage_screws;
    [SerializeField]
    private BgObjEvent up_strage;
    [SerializeField]
    private GameObject strage_contents;
    [SerializeField]
    private BgObjEvent junk;

    // ストラージスクリュー
    [SerializeField]
    private GameObject bg_screw;
    /// <summary>
    /// Indexed in step with strage_screws; each background screw sprite is hidden once that screw
    /// is inserted.
    /// </summary>
    [SerializeField, Reorderable]
    private StageExtension.SpriteRenderList bg_screws;

    // キーボード
    [SerializeField]
    private SpriteRenderer bg_keybord;
    [SerializeField, Reorderable]
    private StageExtension.BgObjEventList up_keybords;
    [SerializeField]
    private SpriteRenderer leftpc_screen;
    [SerializeField, Reorderable]
    private StageExtension.UpObjEventList keybords;

    // 左PC操作
    [SerializeField]
    private St7_LeftPC leftpc = null;
    [SerializeField]
    private SpriteRenderer leftpc_succes;
    /// <summary>
    /// Element 1's IsRender doubles as the gravity-off flag read by OnMainShaft and by the 整備室
    /// arrival check; IGravityRelease is what sets it.
    /// </summary>
    [SerializeField, Reorderable]
    private StageExtension.BgObjEventList leftpc_btns;
    [SerializeField]
    private GameObject leftpc_error;
    /// <summary>
    /// Expected sequence that LeftPCCheck compares with leftpc's entry; each value is written as a
    /// number minus one, giving 0, 2, 0, 3, 1.
    /// </summary>
    private List<int> leftpc_answer = new List<int>() { 1 - 1, 3 - 1, 1 - 1, 4 - 1, 2 - 1 };

    // 重力逆転
    [SerializeField]
    private SpriteGroupTweenAlpha gravityeffect;

    // シャフトチェイン
    [SerializeField]
    private BgObjEvent shaftchain;

    // レーザーガン
    [SerializeField, Reorderable]
    private StageExtension.GameObjectList laserguns;
    [SerializeField]
    private Animator shaftdoor_anima;

    /// <summary>
    /// Setup coroutine: base init, starting location, then event wiring. When a fade is configured,
    /// GetClear.EventStart is handed to FadeInit, which IClear relies on when it calls FadeStart
    /// instead of EventStart.
    /// </summary>
    protected override IEnumerator IInit() {
        #region 初期化系
        // 基底クラスの初期化
        yield return base.IInit();

        // プレイヤのいる地点を設定する
        this.BgMove("重力制御室", "重力制御室");

        // ツールボタンとの当たり判定を設定する
        GetToolBar.SetLocation();

        // StageBehavior must be found and initialised here, because the Events.Add and
        // OnBgMoveFinish registrations below use it.
        this.stagebehavior = gameObject.GetComponentInChildren<StageBehavior>();
        this.stagebehavior.Init(this);

        // UIのフェードインが設定されていたら
        if(this.fadetime > 0 && this.clearanima) {
            // FadeInが終了したら
            GetClear.FadeInit(this.fadetime, GetClear.EventStart);
        }

        // クリア表示時の削除演出を登録
        GetClear.OnShow += IClean;

        // 背景表示イベント登録
        this.OnBgShowEvent += delegate(string bgtag) {
            this.OnBgShow(bgtag);
        };
        // 背景非表示イベント登録
        this.OnBgCloseEvent += delegate(string bgtag) {
            this.OnBgClose(bgtag);
        };

        // イベント登録
        this.stagebehavior.Events.Add("ゆめきち", OnYumekichi);


        // 左PCの答え
        this.leftpc.OnCheck += this.LeftPCCheck;


        // 整備室に移動したら
        this.stagebehavior.OnBgMoveFinish += delegate(string bgtag) {

            // 整備室で重力制御中なら
            if(bgtag == "整備室" && this.leftpc_btns[1].IsRender) {
                // 浮かぶパーツ類セリフ
                this.stagebehavior.OnOnceSerif_Stage("整備室浮かぶパーツ類");
            }
        };
        #endregion
    }

    // フェードイン終了
    protected override IEnumerator IFadeEnd() {
        // Locks the toolbar before the base fade-end and the opening dialogue, so its bars can't be
        // used until the last line of this method.
        this.EventLock(ToolBarType.All);

        // 基底クラスのフェードイン終了処理
        yield return base.IFadeEnd();

        // BGMPlay
        AudioController.PlayMusic("st1_6");

        yield return CoroutineCommon.Wait(0.5f);

        // ステージ開始時イベント
        yield return TextWindowEventShow_Stage("開始イベント");

        // ツールボックス操作はロック
        this.EventLock(ToolBarType.All);

        // One frame passes between re-locking and unlocking, so the release lands on the frame
        // after the dialogue ends; the later coroutines use the same pattern.
        yield return null;

        // ツールボックス操作解除
        this.EventLock(ToolBarType.All, false);
    }

    /// <summary>
    /// ゲーム終了時にクリアする情報削除演出
    /// </summary>
    private IEnumerator IClean(Action action) {
        // ゴミイベントが終わるまで
        yield return this.IDustClean();
        // Registered on GetClear.OnShow. It waits for IDustClean plus one frame, then calls the
        // supplied continuation if there is one.
        yield return null;

        // 終了後の処理が有れば実行する
        if(action != null) {
            action();
        }
    }

    // クリアイベント再生
    private IEnumerator IClear() {
        // Started only from IShaftDoorOpenAnimaFinish. It closes every close-up and item view
        // before the clear dialogue.
        yield return CoroutineCommon.Wait(0.5f);

        // アイテム一時非表示
        AllBgUpClose();
        GetUpScreen.AllClose();

        // ツールボックス操作はロック
        this.EventLock(ToolBarType.All);

        // クリア時のイベント再生
        yield return TextWindowEventShow_Stage("クリア");

        // ツールボックス操作はロック
        this.EventLock(ToolBarType.All);

        // The ad manager may be absent, so the banner call is skipped when Instance is null.
        if(AdManager.Instance != null) {
            AdManager.Instance.BannerHide();
        }

        // BGM停止
        this.stagebehavior.BGMStop();

        yield return null;

        // クリアカードを表示する
        if(this.fadetime > 0 && this.clearanima) {
            // Matches the IInit setup: with a fade configured, FadeStart runs and EventStart
            // follows through the FadeInit callback; otherwise the clear card starts directly.
            GetClear.FadeStart();
        }
        else {
            GetClear.EventStart();
        }
    }


    #region イベント関数
    /// <summary>
    /// 背景表示時
    /// </summary>
    private void OnBgShow(string bgtag) {
        #region 追加場所シリーズ
        #endregion
    }

    /// <summary>
    /// 背景消去時
    /// </summary>
    private void OnBgClose(string bgtag) {
        #region 追加場所シリーズ
        // Only this close-up tag is handled. If the code is still unsolved when it closes, the
        // error object is hidden so it is not left showing.
        if(bgtag == "重力制御室の左のPCアップ") {
            // 電子ロックナンバーの答えを入力していない場合
            if(!this.leftpc.IsAnswer) {
                // 最初のエラーメッセージは要らない
                this.leftpc_error.SetActive(false);
            }
        }
        #endregion
    }
    #endregion

    #region アイテム
    /// <summary>
    /// 入手イベント時ごとのアイテムイベントセリフ
    /// </summary>
    private void SetItemUpSerif() {
    }

    protected override void MoveButtonSwitch() {
        this.stagebehavior.ArrowButtonCheck();
    }
    #endregion

    #region
    /// <summary>
    /// Registered under the ゆめきち event key in IInit; in this stage the handler has no body.
    /// </summary>
    private void OnYumekichi() {
    }
    #endregion

    #region 電動ドライバー取得
    /// <summary>
    /// 左PC上にある電動ドライバーをゲットした時
    /// </summary>
    public void OnGetDriver() {
        // ドライバー背景は消去
        for(int i = 0; i < this.item.drivers.Count; i++) {
            // Hides every background copy of the driver before the item is granted and shown.
            this.item.drivers[i].IsActive = false;
        }

        // アイテムゲット
        GetItem.ItemGet("st07_item_Elecdrivers_01", "ドライバー", true);
        // 入手アイテム画面にアイテム追加
        GetUpScreen.Show("ドライバー");
        // 電動ドライバーをゲットした
        this.TextWindowShow_Stage("電動ドライバーをゲット");
    }

    /// <summary>
    /// Toggles the driver selection. Tapping an unselected entry shows only that entry and swaps
    /// the icon: 0 gives _02, 1 gives _03, and other indexes keep the icon. Tapping the shown entry
    /// hides all entries and restores _01. For example, with 0 shown, tapping 1 leaves only 1
    /// shown, and tapping 1 again leaves none.
    /// </summary>
    public void OnDriverSwitch(int index) {
        // SE再生
        AudioController.Play("pen_cap2");

        // 選択してる電動ドライバーじゃなかったら
        if(!this.drivers[index].IsRender) {
            // すべて背景を消去
            for(int i = 0; i < this.drivers.Count; i++) {
                this.drivers[i].IsRender = false;
            }

            // 選択したドライバーを表示する
            this.drivers[index].IsRender = !this.drivers[index].IsRender;

            // ドライバーアイコン画像変更
            if(index == 0) {
                GetItem.ItemTexChange("st07_item_Elecdrivers_02", "ドライバー");
            }
            else if(index == 1) {
                GetItem.ItemTexChange("st07_item_Elecdrivers_03", "ドライバー");
            }
        }
        // 選択してた背景だったら
        else {
            // 全てのドライバーは消去し続ける
            for(int i = 0; i < this.drivers.Count; i++) {
                this.drivers[i].IsRender = false;
            }

            GetItem.ItemTexChange("st07_item_Elecdrivers_01", "ドライバー");
        }
    }

    /// <summary>
    /// ストラージスクリュー箇所の操作時
    /// </summary>
    public void OnStrageScrew(int index) {
        // 電動ドライバー使用時
        if(GetItem.SelectedItem == "ドライバー") {
            // 角設置をタップしたとき
            // 挿入可能な条件は
            // インデックスが1以下かつ逆回転のドライバー使用時
            bool isuse = (index <= 1 && this.drivers[1].IsRender);
            // インデックスが2以上かつ正回転のドライバー使用時
            isuse |= (index >= 2 && this.drivers[0].IsRender);

            // 電動ドライバー使用可能だったら
            if(isuse) {
                // スクリュー表示、コリジョンOFF
                this.strage_screws[index].IsRender = true;
                // Reached only when the tapped side matches the driver: indexes 0 and 1 need
                // drivers[1], 2 and up need drivers[0]. For example, index 3 with only drivers[1]
                // shown does nothing. A placed screw loses its collider and takes no further taps.
                this.strage_screws[index].IsColl = false;
                // 背景用ストラージは消去
                this.bg_screws[index].enabled = false;
            }

            // 全てのスクリューが付けられているか
            bool isbolt = true;
            // The completion check runs on every tap with the driver selected, even when this tap
            // inserted nothing. With an empty list isbolt stays true.
            for(int i = 0; i < this.strage_screws.Count; i++) {
                isbolt &= this.strage_screws[i].IsRender;
            }

            // スクリューが全て差しこまれたら
            if(isbolt) {
                // スクリュー箇所は消す
                this.bg_screw.SetActive(false);
                // すでにストラージを開ける音がしている場合はストップする
                if(AudioController.IsPlaying("autoarm")) {
                    // ストラージを開ける音を止める
                    AudioController.Stop("autoarm");
                }
                // ストラージを開ける音
                AudioController.Play("autoarm");

                // アイテム削除
                GetItem.ItemUsed("ドライバー");
                // The driver is consumed only once every screw is in. The autoarm sound is stopped
                // first so it restarts rather than overlapping, and the lock taken next ends in
                // IOpenStrage.
                GetUpScreen.RemoveUpObj("ドライバー");

                // 操作不可
                this.EventLock(true);

                // ストラージを開ける
                StartCoroutine(IOpenStrage());
            }
        }
    }

    /// <summary>
    /// After half a second, swaps the closed storage for the open one and shows the shared 開いた
    /// message. It then re-locks and releases one frame later, ending the lock from OnStrageScrew.
    /// </summary>
    private IEnumerator IOpenStrage() {
        yield return CoroutineCommon.Wait(0.5f);

        // 開ける前の奴は閉じる
        this.strages[0].IsActive = false;
        // 開けた後のストラージ表示
        this.strages[1].IsActive = true;
        // 背景用ストラージも差し変える
        this.bg_strages[0].enabled = true;

        // 開いたメッセージ
        yield return TextWindowEventShow_Common("開いた");

        // 操作不可
        this.EventLock(true);

        yield return null;

        // 操作再開
        this.EventLock(false);
    }

    /// <summary>
    /// ストラージのコンテナを押下時
    /// </summary>
    public void OnStrageContents() {
        // ごみのColliderは押せないように
        this.junk.IsColl = false;

        // 操作不可
        this.EventLock(true);

        // 縦にスライドして払う
        this.strage_contents.GetComponent<Animator>().Play("start");
    }


    /// <summary>
    /// レーザーガン取得
    /// </summary>
    public void OnGetLaserGun() {
        // 非表示
        this.item.lasergun.IsActive = false;

        // アイテムゲット
        GetItem.ItemGet("st07_item_Lasergun", "レーザーガン", true);
        // 入手アイテム画面にアイテム追加
        GetUpScreen.Show("レーザーガン");
        // レーザーガンをゲットした
        this.TextWindowShow_Stage("レーザーガンをゲット");
    }
    #endregion

    #region キーボード取得
    /// <summary>
    /// キーボードを取得
    /// </summary>
    public void OnGetKeybord() {
        // 操作可能に
        this.up_strage.IsColl = true;
        // 背景用ストラージ差し替え
        this.bg_strages[1].enabled = true;

        // キーボード消去、非表示
        this.item.keybord.IsRender = true;
        // The keyboard close-up is rendered but loses its collider, so it can only be taken once.
        this.item.keybord.IsColl = false;

        // アイテムゲット
        GetItem.ItemGet("st07_item_Keyboard_01", "キーボード", true);
        // 入手アイテム画面にアイテム追加
        GetUpScreen.Show("キーボード");
    }

    /// <summary>
    /// キーボードの表裏切り替え
    /// </summary>
    public void OnKeybord(int index) {
        // Shows every keyboard side except the chosen index. With two sides, index 1 leaves side 0
        // showing and sets icon _01. Any other index leaves side 1 showing, sets icon _02 and
        // triggers the one-time line.
        for(int i = 0; i < this.keybords.Count; i++) {
            this.keybords[i].IsActive = i != index;
        }

        #region 追加場所シリーズ

        // 表裏でアイテムのImageを変更する
        if(index == 1) {
            GetItem.ItemTexChange("st07_item_Keyboard_01", "キーボード");
        }
        else {
            GetItem.ItemTexChange("st07_item_Keyboard_02", "キーボード");

            this.stagebehavior.OnOnceSerif_Stage("キーボードをゲット");
        }
        #endregion
    }

    /// <summary>
    /// 左PCにキーボードを使用可能を押下時
    /// </summary>
    public void OnLeftPC_UseKeybord() {
        // キーボード使用時
        if(GetItem.SelectedItem == "キーボード" && this.keybords[1].IsActive) {
            // キーボードを押す音
            AudioController.Play("dvd-case-open1");

            // アイテム削除
            GetItem.ItemUsed("キーボード");
            // This branch needs keybords[1] active, which OnKeybord leaves after any index other
            // than 1; the keyboard is consumed here.
            GetUpScreen.RemoveUpObj("キーボード");

            // PC内部画像表示
            this.bg_keybord.enabled = true;

            // 内部ボタンを可視化する
            for(int i = 0; i < this.up_keybords.Count; i++) {
                // Inner keys become visible but have no collider, so they only display the layout.
                this.up_keybords[i].IsRender = true;
                this.up_keybords[i].IsColl = false;
            }

            // 操作不可
            this.EventLock(true);

            // ボタン番号を灯す
            StartCoroutine(ILeftPC_UseKeybord());
        }
    }

    /// <summary>
    /// After half a second, lights leftpc_screen and runs the dialogue. It then ends the lock from
    /// OnLeftPC_UseKeybord one frame after re-locking.
    /// </summary>
    private IEnumerator ILeftPC_UseKeybord() {
        yield return CoroutineCommon.Wait(0.5f);

        // ボタン番号を照らす
        this.leftpc_screen.SetActive(true);

        yield return TextWindowEventShow_Stage("デスク赤枠にキーボードを置く");

        // 操作不可
        this.EventLock(true);

        yield return null;

        // 操作再開
        this.EventLock(false);
    }
    #endregion

    #region 左PC入力
    /// <summary>
    /// Subscribed to leftpc.OnCheck. Any open text window closes first, and entries shorter than
    /// the answer are ignored: three of five values simply returns. A full entry is compared with
    /// ListEqual. A match sets IsAnswer and locks input until ILeftPCSucces. A mismatch shows the
    /// error and plays the error sound, then after one second hides the error and re-initialises
    /// leftpc for a fresh entry.
    /// </summary>
    private void LeftPCCheck(List<int> values) {
        // 反応していたテキストウィンドウがあれば消す
        if(this.GetTextWindow.IsActive) {
            this.GetTextWindow.OnClose_NoSound();
        }

        if(values.Count < this.leftpc_answer.Count) {
            return;
        }

        if(MyExtention.ListEqual(values, this.leftpc_answer)) {
            this.leftpc.IsAnswer = true;
            this.EventLock(true);
            StartCoroutine(ILeftPCSucces());
        }
        else {
            this.leftpc_error.SetActive(true);
            CoroutineCommon.Wait(1.0f, delegate {
                this.leftpc_error.SetActive(false);
                this.leftpc.Init();
            });
            AudioController.Play("panel_error");
            this.TextWindowShow_Common("不正解");
        }
    }

    /// <summary>
    /// Shows the success sprite half a second after the sound, then releases the lock from
    /// LeftPCCheck one frame later.
    /// </summary>
    private IEnumerator ILeftPCSucces() {
        AudioController.Play("panel_succes");
        yield return CoroutineCommon.Wait(0.5f);
        this.leftpc_succes.SetActive(true);
        yield return null;
        this.EventLock(false);
    }
    #endregion

    #region 左PCボタン
    /// <summary>
    /// Index 0 flashes leftpc_btns[0] for 0.3 seconds, closes close-ups, re-locks and hands over to
    /// EventLockRelease. Any other index starts IGravityRelease, whose sequence continues in
    /// GravityEffectTweenFinish.
    /// </summary>
    public void OnLeftPC_Button(int index) {
        if(index == 0) {
            this.EventLock(true);
            this.leftpc_btns[0].IsRender = true;
            CoroutineCommon.Wait(0.3f, delegate {
                this.leftpc_btns[0].IsRender = false;
                AllBgUpClose();
                this.EventLock(true);
                EventLockRelease();
            });
        }
        else {
            this.EventLock(true);
            StartCoroutine(IGravityRelease());
        }
    }

    /// <summary>
    /// Hides button 0 and renders button 1, the flag other handlers read as gravity being off. It
    /// also removes every button's collider so the panel takes no more taps. After the close-ups
    /// close, it plays the gravity sound and tween.
    /// </summary>
    private IEnumerator IGravityRelease() {
        // 管理ボタン消して重力逆転ボタン付ける
        this.leftpc_btns[0].IsRender = false;
        this.leftpc_btns[1].IsRender = true;
        for(int i = 0; i < this.leftpc_btns.Count; i++) {
            this.leftpc_btns[i].IsColl = false;
        }

        yield return CoroutineCommon.Wait(0.5f);

        // 全てのアップ画面を閉じる
        AllBgUpClose();
        this.EventLock(true);

        yield return CoroutineCommon.Wait(0.5f);
        AudioController.Play("gravity");
        this.gravityeffect.Play();
    }

    /// <summary>
    /// 重力逆転演出が終了した際に再生されるメソッド
    /// </summary>
    public void GravityEffectTweenFinish() {
        // Starts IGravityEffectTweenFinish. That coroutine reveals the storage contents and lid,
        // runs the dialogue, and finally releases the lock taken in OnLeftPC_Button.
        StartCoroutine(IGravityEffectTweenFinish());
    }
    #endregion

    /// <summary>
    /// 重力逆転演出が終了した際に再生
    /// </summary>
    private IEnumerator IGravityEffectTweenFinish() {
        // ストラージの中身が見えるようになる
        this.strage_contents.SetActive(true);
        // Third background variant, after index 0 from IOpenStrage and index 1 from OnGetKeybord.
        this.bg_strages[2].enabled = true;

        // ストラージの蓋が取れる
        this.up_strage.IsRender = true;
        this.up_strage.IsColl = false;

        yield return TextWindowEventShow_Stage("宇宙船無重力化");

        // 操作不可
        this.EventLock(true);

        yield return null;

        // 操作再開
        this.EventLock(false);
    }

    /// <summary>
    /// Branches on leftpc_btns[1].IsRender: after the gravity button it opens the main-shaft
    /// close-up; before it, only a hint line is shown.
    /// </summary>
    public void OnMainShaft() {
        // 重力逆転ボタン使用後なら
        if(this.leftpc_btns[1].IsRender) {
            // 重力逆転後のメインシャフト画像
            this.stagebehavior.OnBgUpShow("通路のメインシャフト");
        }
        else {
            // 重力を切る
            this.TextWindowShow_Stage("重力を切る");
        }
    }

    /// <summary>
    /// さびれたドアを押下時
    /// </summary>
    public void OnShaftDoor() {
        // さびれチェインがついているなら
        if(!this.shaftchain.IsRender) {
            // レーザーガンを使用するなら
            if(GetItem.SelectedItem == "レーザーガン") {
                // アイテム削除
                GetItem.ItemUsed("レーザーガン");
                // shaftchain.IsRender false means the chain is still on. The laser gun is consumed
                // here and IUseLaserGun sets IsRender to true, so the next tap takes the
                // door-opening branch. Any other item, or none, plays the peeping sound and a
                // line.
                GetUpScreen.RemoveUpObj("レーザーガン");

                // 操作不可
                this.EventLock(true);

                // レーザー演出再生
                StartCoroutine(IUseLaserGun());
            }
            else {
                // のぞき音
                AudioController.Play("peeping");

                // コックピットの扉を調べる
                this.TextWindowShow_Stage("コックピットの扉タップ");
            }
        }
        // さびれチェインが無い場合
        else {
            // コライダー自体を消して操作不可
            this.shaftchain.IsColl = false;

            // 操作不可
            this.EventLock(true);

            // ドア開ける
            StartCoroutine(IOpenShaftDoor());
        }
    }

    /// <summary>
    /// レーザーガン演出再生
    /// </summary>
    private IEnumerator IUseLaserGun() {
        // Shows the gun, then the beam half a second later, and waits the beam clip's full length
        // before hiding the gun and marking the chain cut.
        yield return CoroutineCommon.Wait(0.5f);
        // レーザーガン表示、再生
        this.laserguns[0].SetActive(true);

        yield return CoroutineCommon.Wait(0.5f);
        // レーザービーム表示、SE再生
        this.laserguns[1].SetActive(true);
        AudioObject audio = AudioController.Play("beam");

        // SEが終了するまで
        yield return CoroutineCommon.Wait(audio.clipLength);

        // レーザーガン非表示
        this.laserguns[0].SetActive(false);

        // コックピット扉のチェインは解除
        this.shaftchain.IsRender = true;

        yield return null;

        // 操作再開
        this.EventLock(false);
    }

    /// <summary>
    /// Plays the shutter sound with the st5_open state; ShaftDoorOpenAnimaFinish continues from
    /// there to IClear.
    /// </summary>
    private IEnumerator IOpenShaftDoor() {
        yield return CoroutineCommon.Wait(0.5f);

        // 扉の効果音と共に再生
        AudioController.Play("shutter");
        this.shaftdoor_anima.Play("st5_open");
    }

    /// <summary>
    /// シャトルのドア開ける動作終了時に再生されるメソッド
    /// </summary>
    public void ShaftDoorOpenAnimaFinish() {
        StartCoroutine(IShaftDoorOpenAnimaFinish());
    }

    /// <summary>
    /// シャトルのドア開ける動作終了時
    /// </summary>
    private IEnumerator IShaftDoorOpenAnimaFinish() {
        yield return CoroutineCommon.Wait(0.5f);

        // クリア時イベント
        StartCoroutine(IClear());
    }
}
