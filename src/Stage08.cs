/*
 * Runs one stage on BaseGameManager. IInit fetches the child StageBehavior and hooks background,
 * ゆめきち and lock-input events, and the public On* handlers drive the puzzle. The remote triggers
 * the eye and beam sequence. The USB runs a copy bar whose finish yields the data item. A correct
 * text entry lights the solar panels and a line tween. Tapping the final sprite in OnJapan records
 * clear data, and IGameClear fades toward ED. Each sequence locks input with EventLock and
 * releases it one frame after its closing dialogue.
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

public class Stage08 : BaseGameManager {
    // アイテム関係
    [SerializeField]
    private Item item;
    /// <summary>
    /// Pick-up objects. usb_data gets a collider only when the copy bar finishes.
    /// </summary>
    [Serializable]
    public class Item {
        public BgObjEvent remocon;
        public BgObjEvent usb;
        public BgObjEvent usb_data;
    }

    // ステージ動作クラス
    private StageBehavior stagebehavior;

    // 右PC操作
    [SerializeField]
    private SpriteRenderer bg_rightpc = null;
    [SerializeField, Reorderable]
    private StageExtension.BgObjEventList rightpcs = null;
    [SerializeField, Reorderable]
    private StageExtension.BgObjEventList up_rightpcs = null;
    /// <summary>
    /// Copy-progress tween started by IUseUSB; DataCopyBarTweenFinish continues once it ends.
    /// </summary>
    [SerializeField]
    private TweenScale bar_tween = null;

    // ゆめきちリモコン関係
    [SerializeField, Reorderable]
    private StageExtension.SpriteRenderList yumekichi_eyes = null;
    [SerializeField, Reorderable]
    private StageExtension.SpriteRenderList yumekichi_beams = null;

    // 電子ロック
    [SerializeField]
    private UIInputUGUI panellock = null;
    /// <summary>
    /// Accepted answers for the lock input; PanelLockCheck needs an exact match with any one of the
    /// three.
    /// </summary>
    private List<string> panellock_answer = new List<string>() { "セイコウ", "せいこう", "成功" };

    // ソーラーパネル角度
    [SerializeField, Reorderable]
    private StageExtension.SpriteRenderList panels = null;
    [SerializeField, Reorderable]
    private StageExtension.SpriteRenderList solarpanels = null;
    [SerializeField]
    private SpriteGroupTweenAlpha lines = null;

    /// <summary>
    /// Base init, starting location and StageBehavior setup come first. When a fade is on,
    /// EventStart is handed to FadeInit to run after it. The panel input's end edit is routed to
    /// PanelLockCheck.
    /// </summary>
    protected override IEnumerator IInit() {
        #region 初期化系
        // 基底クラスの初期化
        yield return base.IInit();

        // プレイヤのいる地点を設定する
        this.BgMove("操縦室", "操縦室");

        // ツールボタンとの当たり判定を設定する
        GetToolBar.SetLocation();

        // StageBehavior must be found and initialised before the event registrations below use it.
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


        // 電子ロックナンバーの答えチェック
        this.panellock.OnEndEdit += this.PanelLockCheck;
        #endregion
    }

    // フェードイン終了
    protected override IEnumerator IFadeEnd() {
        // The toolbar stays locked through the base fade end and the opening dialogue, and is
        // released only one frame after a final re-lock.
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
        // Runs when the clear card shows. It waits for IDustClean and a frame, then calls the
        // continuation if one is given.
        yield return null;

        // 終了後の処理が有れば実行する
        if(action != null) {
            action();
        }
    }

    // クリアイベント再生
    private IEnumerator IClear() {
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

        if(AdManager.Instance != null) {
            AdManager.Instance.BannerHide();
        }

        // BGM停止
        this.stagebehavior.BGMStop();

        yield return null;

        // クリアカードを表示する
        if(this.fadetime > 0 && this.clearanima) {
            // Mirrors the FadeInit setup in IInit: with a fade, FadeStart leads on to EventStart;
            // otherwise EventStart runs at once.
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
    /// ゆめきちキラキラしているのを押下
    /// </summary>
    private void OnYumekichi() {
        // リモコン使用中
        if(GetItem.SelectedItem == "リモコン") {
            // Fires from the ゆめきち stage event, but only while the remote is the selected item.
            StartCoroutine(IYumekichiBeam());
        }
    }
    #endregion

    #region リモコン
    /// <summary>
    /// ゆめきちリモコンを取得
    /// </summary>
    public void OnGetRemocon() {
        // 非表示
        this.item.remocon.IsActive = false;

        // アイテムゲット
        GetItem.ItemGet("st08_item_Remortcontrl_Eye", "リモコン", true);
        // 入手アイテム画面にアイテム追加
        GetUpScreen.Show("リモコン");
        // アイテムをゲットした
        this.TextWindowShow_Stage("ゆめきちリモコン(目)をゲット");
    }

    /// <summary>
    /// リモコン押下時
    /// </summary>
    public void OnRemoCon() {
        // Using the remote from the item view works only in the 自室 background, where the item
        // views close before the sequence; elsewhere a shared line is shown.
        if(GetBgObj.GetBgTag == "自室") {
            GetUpScreen.AllClose();
            StartCoroutine(IYumekichiBeam());
        }
        else {
            this.TextWindowShow_Common("何も起きない");
        }
    }

    /// <summary>
    /// ゆめきちリモコンの再生演出
    /// </summary>
    private IEnumerator IYumekichiBeam() {
        // リモコンを押下した音
        AudioController.Play("decision3");

        // アイテム削除
        GetItem.ItemUsed("リモコン");
        // The remote is consumed at the start, before any of the half-second waits.
        GetUpScreen.RemoveUpObj("リモコン");

        // 操作不可
        this.EventLock(true);

        yield return CoroutineCommon.Wait(0.5f);

        // ゆめきちの頭画像表示
        this.stagebehavior.OnBgUpShow("ゆめきちの頭");

        // 操作不可
        this.EventLock(true);

        yield return CoroutineCommon.Wait(0.5f);

        // ゆめきちの目起動
        for(int i = 0; i < this.yumekichi_eyes.Count; i++) {
            // Eyes light one per half second; index 0 is silent, while 1 and 2 have their own
            // sounds. For example, three eyes take 1.5 seconds.
            this.yumekichi_eyes[i].enabled = true;

            // 右の目が光ったら
            if(i == 1) {
                AudioController.Play("decision19");
            }
            // 左の目が光ったら
            else if(i == 2) {
                AudioController.Play("decision20");
            }
            yield return CoroutineCommon.Wait(0.5f);
        }

        // ゆめきちの目からビーム画像表示
        this.stagebehavior.OnBgUpShow("ゆめきちの目からビーム");

        // 操作不可
        this.EventLock(true);

        yield return CoroutineCommon.Wait(0.5f);

        // ビームSE
        AudioController.Play("alien_beam");

        // ゆめきちからビーム
        for(int i = 0; i < this.yumekichi_beams.Count; i++) {
            this.yumekichi_beams[i].enabled = true;
        }
        // Only the first beam's collider is enabled, so only that beam is tappable.
        this.yumekichi_beams[0].GetComponent<Collider2D>().enabled = true;

        yield return CoroutineCommon.Wait(0.5f);

        // 画像削除
        AllBgUpClose();
        // 操作不可
        this.EventLock(true);

        yield return CoroutineCommon.Wait(0.5f);

        // リモコンですべて焼いた時
        yield return TextWindowEventShow_Stage("ゆめきちにリモコン使用");

        // 操作不可
        this.EventLock(true);

        yield return null;

        // 操作再開
        this.EventLock(false);
    }
    #endregion

    #region USB
    /// <summary>
    /// USBを押下
    /// </summary>
    public void OnGetUSB() {
        // GetItem OFF
        this.item.usb.IsActive = false;

        // アイテムゲット
        GetItem.ItemGet("st08_item_USBmemory", "USB", true);
        // 入手アイテム画面にアイテム追加
        GetUpScreen.Show("USB");
        // USBメモリをゲットした
        this.TextWindowShow_Stage("USBメモリをゲット");
    }

    /// <summary>
    /// 右PCにUSBを押下
    /// </summary>
    public void OnRightPC_UseUSB() {
        // USB使用時
        if(GetItem.SelectedItem == "USB") {
            // アイテム削除
            GetItem.ItemUsed("USB");
            // The USB is consumed here. Input then stays locked through IUseUSB, the copy tween
            // and IDataCopyBarTweenFinish, which releases it.
            GetUpScreen.RemoveUpObj("USB");

            // 操作不可
            this.EventLock(true);

            // USBを差し込んだ
            StartCoroutine(IUseUSB());
        }
    }

    /// <summary>
    /// Shows the port close-up without a collider, then the inserted image, then plays the bar
    /// tween, each step half a second apart.
    /// </summary>
    private IEnumerator IUseUSB() {
        yield return CoroutineCommon.Wait(0.5f);

        // USB差し込み口表示
        this.up_rightpcs[0].IsRender = true;
        this.up_rightpcs[0].IsColl = false;

        yield return CoroutineCommon.Wait(0.5f);

        // USB挿したよ画像表示
        this.up_rightpcs[1].IsRender = true;

        yield return CoroutineCommon.Wait(0.5f);

        // 左から右に動くバー表示
        this.bar_tween.PlayForward();
    }

    /// <summary>
    /// DataCopyバーがTween終了した際に再生される
    /// </summary>
    public void DataCopyBarTweenFinish() {
        // The data pickup's collider is enabled as soon as the tween ends, half a second before
        // the PC image appears and the lock is released.
        this.item.usb_data.IsColl = true;
        StartCoroutine(IDataCopyBarTweenFinish());
    }

    private IEnumerator IDataCopyBarTweenFinish() {
        yield return CoroutineCommon.Wait(0.5f);

        AudioController.Play("decision8");

        // PC内部の画像表示
        this.bg_rightpc.enabled = true;

        // コピーボタン押せるように
        this.up_rightpcs[2].IsRender = true;
        this.up_rightpcs[4].IsColl = false;
        // 1のコピー完了を表示
        this.rightpcs[0].IsRender = true;

        yield return null;

        // 操作再開
        this.EventLock(false);
    }

    /// <summary>
    /// USBメモリに入っているデータ取得
    /// </summary>
    public void OnGetUSBData() {
        // 背景イメージ更新
        this.bg_rightpc.enabled = false;

        // コピー完了画像表示
        this.rightpcs[1].IsRender = true;

        // 保存ボタン消す
        this.up_rightpcs[0].IsActive = false;

        // テキストクリア
        this.up_rightpcs[3].IsRender = true;

        // USBデータアップ削除
        this.item.usb_data.IsActive = false;

        // アイテムゲット
        GetItem.ItemGet("st08_item_USBmemory", "USBデータ入り", true);
        // 入手アイテム画面にアイテム追加
        GetUpScreen.Show("USBデータ入り");
    }
    #endregion

    #region  パネル
    /// <summary>
    /// Closes any open text window, then opens the input only while the st8_panel_ok session flag
    /// is unset. After a correct answer, tapping does nothing more.
    /// </summary>
    public void OnPanel() {
        // 反応していたテキストウィンドウがあれば消す
        if(this.GetTextWindow.IsActive) {
            this.GetTextWindow.OnClose_NoSound();
        }

        if(!Session.GetBool("st8_panel_ok")) {
            // 十字キー押せないように
            this.EventLock(ToolBarType.All);

            // 電子ロックナンバー入力画面を開く
            this.panellock.IsActive = true;
        }
    }

    /// <summary>
    /// Handler for the input's end edit. The input closes first, and null or empty text counts as
    /// wrong. Otherwise endvalue is checked against each accepted answer. A match stores
    /// st8_panel_ok, locks toolbar and input, and starts IPCInput_Succes; a miss goes to
    /// PCInput_Error.
    /// </summary>
    private void PanelLockCheck(string changevalue,string endvalue) {
        // 電子ロックナンバー入力画面を閉じる
        this.panellock.IsActive = false;

        if(string.IsNullOrEmpty(endvalue)) {
            this.PCInput_Error();
        }
        else {
            // 解答があるかどうか
            bool isanswer = false;
            for(int i = 0; i < this.panellock_answer.Count; i++) {
                // isanswer is assigned, not combined, on each pass; the break stops a match from
                // being overwritten by later entries.
                isanswer = (endvalue == this.panellock_answer[i]);

                if(isanswer) {
                    break;
                }
            }

            // 正解していたら
            if(isanswer) {
                Session.SetBool("st8_panel_ok", true);

                // アイテム欄タップもできなくする
                this.EventLock(ToolBarType.All);
                // 操作不可
                this.EventLock(true);

                StartCoroutine(IPCInput_Succes());
            }
            // 正解していない場合
            else {
                this.PCInput_Error();
            }
        }
    }

    /// <summary>
    /// Unlocks the toolbar that OnPanel locked, so a wrong entry leaves the stage usable again.
    /// </summary>
    private void PCInput_Error() {
        AudioController.Play("panel_error");
        this.TextWindowShow_Common("不正解");

        // 十字キー押せるように
        this.EventLock(ToolBarType.All, false);
    }

    /// <summary>
    /// Lights each panel half a second apart and shows the solar-panel close-up. It then lights the
    /// solar panels with waits only between them: four entries take three waits, 1.5 seconds. After
    /// the dialogue the close-ups close and the line tween starts; the lock ends in
    /// IEarthTweenFinish.
    /// </summary>
    private IEnumerator IPCInput_Succes() {
        AudioController.Play("panel_succes");
        yield return CoroutineCommon.Wait(0.5f);

        // 十字キー押せるように
        this.panellock.IsActive = false;
        this.EventLock(ToolBarType.All, false);

        // 操作不可
        this.EventLock(true);

        yield return CoroutineCommon.Wait(0.5f);

        // パネル回路を点灯する
        for(int i = 0; i < this.panels.Count; i++) {
            this.panels[i].enabled = true;
            yield return CoroutineCommon.Wait(0.5f);
        }

        // ソーラーパネル回路画像表示
        this.stagebehavior.OnBgUpShow("操縦室のソーラーパネル");

        // 操作不可
        this.EventLock(true);

        yield return CoroutineCommon.Wait(0.5f);

        // ソーラーパネル回路を起動
        for(int i = 0; i < this.solarpanels.Count - 1; i++) {
            this.solarpanels[i].enabled = true;
            yield return CoroutineCommon.Wait(0.5f);
        }
        // The last entry is lit outside the loop so no wait follows it and the sound plays right
        // away.
        this.solarpanels[this.solarpanels.Count - 1].enabled = true;

        // ソーラーパネルが起動している時のサウンド
        AudioController.Play("sleeping_wave");

        // 角度を変えてみる
        yield return TextWindowEventShow_Stage("ソーラーパネルの角度を変える");

        // 操作不可
        this.EventLock(true);

        yield return CoroutineCommon.Wait(0.5f);

        // ソーラーパネルのBG以外を消去
        AllBgUpClose();

        // 操作不可
        this.EventLock(true);

        yield return CoroutineCommon.Wait(0.5f);

        // 敷き詰められたLine演出再生
        this.lines.Play();
    }

    /// <summary>
    /// 敷き詰められたラインのTweenが終了した際に再生
    /// </summary>
    public void EarthTweenFinish() {
        // Starts the closing dialogue for the line tween; the coroutine ends the lock held since
        // PanelLockCheck.
        StartCoroutine(IEarthTweenFinish());
    }

    /// <summary>
    /// 敷き詰められたラインのTweenが終了した際に再生
    /// </summary>
    private IEnumerator IEarthTweenFinish() {
        yield return CoroutineCommon.Wait(0.5f);

        // 地球暗色演出が終了したら
        yield return TextWindowEventShow_Stage("地球ホログラム出現時");

        // 操作不可
        this.EventLock(true);

        yield return null;

        // 操作再開
        this.EventLock(false);
    }

    /// <summary>
    /// Shows the tapped sprite, locks input and records clear data with GetClear.SetData before
    /// IGameClear runs.
    /// </summary>
    public void OnJapan(SpriteRenderer sprite) {
        AudioController.Play("decision7");
        sprite.enabled = true;

        // 操作不可
        this.EventLock(true);

        GetClear.SetData();

        // クリア
        StartCoroutine(IGameClear());
    }
    #endregion

    /// <summary>
    /// Closes all views and locks every toolbar button around the clear dialogue. It then sets
    /// CameraFade.IsFadeLock and waits on CameraFade.Trans with the ED target.
    /// </summary>
    private IEnumerator IGameClear() {
        yield return CoroutineCommon.Wait(0.5f);
        AllBgUpClose();
        GetUpScreen.AllClose();

        // 全ボタンロック
        this.EventLock(ToolBarType.All, true);

        yield return TextWindowEventShow_Stage("クリア");

        // 全ボタンロック
        this.EventLock(ToolBarType.All, true);

        #region ゲーム終了の合図
        // カメラフェード中のクリックを受け付けない
        CameraFade.IsFadeLock = true;

        // エンディング遷移へ
        yield return CameraFade.Trans(2.0f, "ED", 1.0f);
        #endregion
    }
}
