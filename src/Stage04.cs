/*
 * Runs a stage where a drone design item is printed into a propeller that repairs a broken drone.
 * The drone fetches an LED light, and shining it on the glass window shows the lights. A five-step
 * panel lock then opens the door and ends the stage. IInit wires the background-close events and
 * the lock's OnCheck into handlers, and the public On… methods are tap and animation-finish entry
 * points. Progress is held in object flags, panellock.IsAnswer and the Session flag st4_light_use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Malee;
using EscapeSystem;
using StageExtension;
using System;

public class Stage04 : BaseGameManager {
    /// <summary>
    /// Pickups taken once; propeller's collider is turned on only after the printer text.
    /// </summary>
    [Serializable]
    public class Item {
        public BgObjEvent drone;
        public BgObjEvent drone_design;
        public BgObjEvent light;
        public BgObjEvent propeller;
    }

    [SerializeField]
    private Item item;
    private StageBehavior stagebehavior;

    [SerializeField]
    private BgObjEvent card;
    [SerializeField]
    private Animator printer_anima;

    /// <summary>
    /// Glass-window light flag, separate from item.light: IsRender true means the lights sprites
    /// are shown, and closing the window view turns both off.
    /// </summary>
    [SerializeField]
    private BgObjEvent light;
    [SerializeField]
    [Reorderable]
    private SpriteRenderList lights;

    [SerializeField]
    private Animator drone_anima;

    [SerializeField]
    private CountLock panellock;
    /// <summary>
    /// Entry 0 is the success state and entry 1 the error state, which stays visible for one second
    /// after a wrong entry.
    /// </summary>
    [SerializeField]
    [Reorderable]
    private GameObjectList panel_states;
    //パネルロックのアンサー
    private List<int> panellock_answer = new List<int> { 1, 3, 2, 3,1 };
    [SerializeField]
    private Animator door_anima;



    /// <summary>
    /// ゲーム開始
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator IInit() {
        yield return base.IInit();

        //初期背景を設定
        BgMove("整備室", "整備室");

        GetToolBar.SetLocation();

        stagebehavior = gameObject.GetComponentInChildren<StageBehavior>();
        stagebehavior.Init(this);

        //クリア背景
        if (fadetime > 0 && clearanima) {
            // With a fade configured, EventStart runs after the fade, so both branches at the end
            // of IClear reach EventStart.
            GetClear.FadeInit(fadetime, GetClear.EventStart);
        }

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

        //パネルロック
        panellock.OnCheck += PanelLockCheck;

    }

    /// <summary>
    /// フェード演出終了後処理
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator IFadeEnd() {
        // Toolbar input stays locked through the opening music and text; the final lock is
        // released one frame after the text.
        EventLock(UI.ToolBarType.All,true);

        yield return base.IFadeEnd();

        AudioController.PlayMusic("st1_6");

        yield return CoroutineCommon.Wait(0.5f);

        //開始イベント
        yield return TextWindowEventShow_Stage("開始イベント");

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

        // Up views close and input is locked before the clear text, so the ending cannot be
        // interrupted.
        AllBgUpClose();
        GetUpScreen.AllClose();
        EventLock(UI.ToolBarType.All, true);
        yield return TextWindowEventShow_Stage("クリア");
        EventLock(UI.ToolBarType.All, true);
        if (AdManager.Instance != null) {
            AdManager.Instance.BannerHide();
        }
        stagebehavior.BGMStop();

        yield return null;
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
            case "廊下のドアロック":
                //ロック未解除ならリセットする
                if(!panellock.IsAnswer) {
                    // An unsolved lock is reset when its view closes, hiding the error state and
                    // discarding partial input.
                    panel_states[1].SetActive(false);
                    panellock.Init();
                }
                break;
            case "整備室のガラス窓":
                //光の表示を消す
                if(light.IsRender) {
                    // Every light sprite and the flag are turned off, so the next use of the light
                    // takes the quick branch in OnGlass.
                    for (int i = 0; i < lights.Count; i++) {
                        lights[i].enabled = false;
                    }
                    light.IsRender = false;
                }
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
    }

    /// <summary>
    /// ドローン取得
    /// </summary>
    public void OnGetDrone() {
        item.drone.IsActive = false;
        GetItem.ItemGet("st04_item_Drone_01", "壊れたドローン");
        GetUpScreen.Show("壊れたドローン");
        TextWindowShow_Stage("壊れたドローンをゲット");
    }

    /// <summary>
    /// ドローン設計図
    /// </summary>
    public void OnGetDroneDesine() {
        item.drone_design.IsActive = false;
        GetItem.ItemGet("st04_item_MemoryCard", "ドローン設計図");
        GetUpScreen.Show("ドローン設計図");
        TextWindowShow_Stage("メモリーカードをゲット");
    }

    /// <summary>
    /// 光ライト取得
    /// </summary>
    public void OnGetLight() {
        // Only the repaired "ドローン" from OnDrone reaches the light; with anything else, the
        // out-of-reach text shows.
        if (GetItem.SelectedItem == "ドローン") {
            GetItem.ItemUsed("ドローン");
            GetUpScreen.RemoveUpObj("ドローン");

            EventLock(true, true);

            drone_anima.Play("fly");
        } else {
            TextWindowShow_Common("届かない");
        }
    }

    public void DroneAnimaFinish() {
        // The light pickup is removed as soon as the flight ends, and the item is given 0.5 s
        // later.
        item.light.IsActive = false;

        StartCoroutine(IDroneAnimaFinish());
    }

    IEnumerator IDroneAnimaFinish() {
        yield return CoroutineCommon.Wait(0.5f);

        //アイテム取得！
        GetItem.ItemGet("st04_item_LEDlight", "ライト");
        GetUpScreen.Show("ライト");

        EventLock(true, true);

        yield return TextWindowEventShow_Stage("LEDライトをゲット");

        EventLock(true, true);

        yield return null;

        EventLock(false, true);
    }

    /// <summary>
    /// カード使用
    /// </summary>
    public void OnUseCard() {
        // The design item is consumed and the card is shown in the printer with its collider off
        // before printing starts.
        if (GetItem.SelectedItem == "ドローン設計図") {
            AudioController.Play("japanese-chess-piece1");
            card.IsRender = true;
            card.IsColl = false;

            GetItem.ItemUsed("ドローン設計図");
            GetUpScreen.RemoveUpObj("ドローン設計図");

            EventLock(true, true);

            StartCoroutine(I3DPrinterStart());
        }
    }

    IEnumerator I3DPrinterStart() {
        yield return CoroutineCommon.Wait(0.5f);

        AudioController.Play("3dprinter");
        printer_anima.Play("start");
    }

    public void On3DPrinterAnimaFinish() {
        StartCoroutine(I3DPrinterAnimaFinish());
    }

    IEnumerator I3DPrinterAnimaFinish() {
        yield return CoroutineCommon.Wait(0.5f);

        yield return TextWindowEventShow_Stage("3Dプリンターでプロペラ出力後");

        EventLock(true, true);

        // The propeller becomes tappable only after the printer text.
        item.propeller.IsColl = true;

        yield return null;

        EventLock(false, true);
    }

    /// <summary>
    /// プロペラ取得
    /// </summary>
    public void OnGetPropeller() {
        item.propeller.IsActive = false;
        GetItem.ItemGet("st04_item_Drone_prppeller", "プロペラ");
        GetUpScreen.Show("プロペラ");
        TextWindowShow_Stage("プロペラをゲット");
    }

    /// <summary>
    /// ドローンにプロペラを付ける
    /// </summary>
    public void OnDrone() {
        if(GetItem.SelectedItem == "プロペラ") {
            AudioController.Play("Click");
            // Both the broken drone and the propeller are consumed and replaced by the working
            // drone.
            GetItem.ItemUsed("壊れたドローン", "プロペラ");
            GetItem.ItemGet("st04_item_Drone_02", "ドローン");
            GetUpScreen.Show("ドローン");
            GetUpScreen.RemoveUpObj("壊れたドローン", "プロペラ");
        }
    }

    /// <summary>
    /// ガラス
    /// </summary>
    public void OnGlass() {
        if(GetItem.SelectedItem == "ライト") {
            GetItem.ItemUsedToFrame("ライト");
            GetUpScreen.RemoveUpObj("ライト");

            // The first use sets st4_light_use and plays the staged IUseLight; later uses switch
            // every light on at once. Example: after closing the window view has turned the lights
            // off, using the light again takes the else branch.
            if (!Session.GetBool("st4_light_use")) {
                Session.SetBool("st4_light_use", true);
                EventLock(true, true);

                StartCoroutine(IUseLight());
            } else {
                AudioController.Play("Click");
                for (int i = 0; i < lights.Count; i++) {
                    lights[i].enabled = true;
                }
                light.IsRender = true;
            }
        } else {
            // Without the light, the hint text appears only until the light has first been used.
            if (!Session.GetBool("st4_light_use")) {
                TextWindowShow_Stage("凸凹窓ガラスタップ");
            }
        }
    }

    IEnumerator IUseLight() {
        // lights[0] comes on first and lights[1] 0.5 s later, so this path needs two entries.
        lights[0].enabled = true;
        yield return CoroutineCommon.Wait(0.5f);
        AudioController.Play("Click");
        lights[1].enabled = true;
        light.IsRender = true;

        yield return CoroutineCommon.Wait(0.5f);

        yield return TextWindowEventShow_Stage("凸凹窓ガラスにLEDライト当てる");

        EventLock(true, true);

        yield return null;

        EventLock(false, true);
    }

    /// <summary>
    /// ロックの答えチェック
    /// </summary>
    void PanelLockCheck(List<int> values) {
        // Any open text window is closed (without sound) on every key press.
        if (GetTextWindow.IsActive) {
            GetTextWindow.OnClose_NoSound();
        }

        // Nothing is judged until as many values as the answer's five have been entered. Example:
        // after three presses Count is 3, below 5, so the method returns.
        if(values.Count < panellock_answer.Count) {
            return;
        }

        if (MyExtention.ListEqual(values, panellock_answer)) {
            panellock.IsAnswer = true;
            EventLock(true, true);
            StartCoroutine(IPanelLockSucces());
        } else {
            AudioController.Play("panel_error");
            // The error state shows for one second while the lock is reinitialised at once.
            panel_states[1].SetActive( true);
            CoroutineCommon.Wait(1, () => {
                panel_states[1].SetActive(false);
            });                                                             

            panellock.Init();
            TextWindowShow_Common("不正解");

        }
    }

    IEnumerator IPanelLockSucces() {
        AudioController.Play("panel_succes");
        // The success state is shown and stays, and the door view opens 0.5 s later.
        panel_states[0].SetActive(true);
        yield return CoroutineCommon.Wait(0.5f);
        stagebehavior.OnBgUpShow("廊下のドア");

        EventLock(true, true);

        yield return CoroutineCommon.Wait(0.5f);
        AudioController.Play("door");
        door_anima.Play("st4_open");
    }

    public void DoorOpenAnimaFinish() {
        // Runs the clear sequence once the door animation has finished.
        StartCoroutine(IClear());
    }
}
