/*
 * Runs one escape stage as a chain of item puzzles whose progress is kept in scene object states
 * and two Session flags. IInit wires the StageBehavior, the clear screen, the background events,
 * the named foot event and the lock check, and IFadeEnd then plays the opening text with input
 * locked. The cable powers panel_screens[0], the translation chip goes into the smart glasses, and
 * the glasses read the panel, which sets st5_panel. After that the foot can open, a correct remote
 * code enables remocon_btn, and the remote triggers the door animation whose finish leads to
 * IClear. Each multi-step scene locks input, waits in half-second steps, then releases it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EscapeSystem;
using StageExtension;
using StageIDExtension;
using AdExtension;

public class Stage05 : BaseGameManager
    {
        /// <summary>
        /// Serialized references to the pickable objects; in the two lists, index 0 is the state
        /// before pickup and index 1 the state after.
        /// </summary>
        [System.Serializable]
        public class Item
        {
            public BgObjEvent cable;
            public BgObjEvent chip;
            [Malee.Reorderable]
            public BgObjEventList smartglass;
            [Malee.Reorderable]
            public BgObjEventList smartremocons;
        }

        [SerializeField]
        private Item item;
        private StageBehavior stagebehavior;

        [SerializeField]
        private BgObjEvent cable_cover;
        [SerializeField]
        private BgObjEvent cable;
        [SerializeField, Malee.Reorderable]
        private BgObjEventList panel_screens;

        [SerializeField]
        private UpObjEvent smartglass_cover;
        [SerializeField, Malee.Reorderable]
        private UpObjEventList smartglass_chips;

        [SerializeField, Malee.Reorderable]
        private BgObjEventList yumekichi_foots;

        [SerializeField]
        private CountLock remoconlock;
        [SerializeField]
        private UpObjEvent remocon_btn;
        [SerializeField]
        private UpObjEvent remocon_ng;
        /// <summary>
        /// Four-digit code checked against the CountLock entries once at least four values have
        /// been entered.
        /// </summary>
        private List<int> remoconlock_answer = new List<int>(){ 4,3,5,1 };       
        [SerializeField]
        private Animator door_anima;
        [SerializeField]
        private BgObjEvent door;

        #region Override
        /// <summary>
        /// Base initialisation must finish first, because the later steps use stagebehavior,
        /// GetClear and the background events.
        /// </summary>
        protected override IEnumerator IInit()
        {
            yield return base.IInit();

            //アイテムの座標変更やアイテム名の変更
            BgMove("エンジン", "エンジン");
            GetToolBar.SetLocation();

            //操作や共通シーン
            stagebehavior = gameObject.GetComponentInChildren<StageBehavior>();
            // StageBehavior is taken from a child object and given this manager before any stage
            // event is registered on it.
            stagebehavior.Init(this);
            // The clear fade is prepared only when both a positive fadetime and clearanima are
            // set; IClear tests the same condition to choose between FadeStart and EventStart.
            if (fadetime > 0 && clearanima)
            {
                GetClear.FadeInit(fadetime, GetClear.EventStart);
            }
            // IClean is subscribed here and receives the clear screen's callback, which it invokes
            // after the dust cleanup.
            GetClear.OnShow += IClean;
            // Background show/close notifications are forwarded to OnBgShow and OnBgClose with the
            // background tag.
            OnBgShowEvent +=
            (string bgtag) =>
            {
                OnBgShow(bgtag);
            }; 
            OnBgCloseEvent +=
                (string bgtag) =>
                {
                    OnBgClose(bgtag);
                };

            //ステージイベント追加
            stagebehavior.Events.Add("ゆめきち", OnYumekichi);
            // The foot handler is looked up by its tag string, so the key must match the tag on
            // the scene object.
            stagebehavior.Events.Add("ゆめきちの足", OnYumekichiFoot);

            //ロックイベント追加
            remoconlock.OnCheck += RemoconLockCheck;

        }

        /// <summary>
        /// Input is locked before the base fade ends so that nothing can be tapped while the music
        /// starts and the opening text plays.
        /// </summary>
        protected override IEnumerator IFadeEnd()
        {

            //開始イベント            
            EventLock(UI.ToolBarType.All, true);

            yield return base.IFadeEnd();

            AudioController.PlayMusic("st1_6");
            yield return CoroutineCommon.Wait(0.5f);
            yield return TextWindowEventShow_Stage("開始イベント");

            // The lock is applied again after the text window and held for one more frame before
            // all input is released.
            EventLock(UI.ToolBarType.All, true);

            yield return null;

            //入力許可
            EventLock(UI.ToolBarType.All, false);

        }

        #endregion

        #region コルーチン

        /// <summary>
        /// Runs the dust cleanup, waits one frame, then calls the clear screen's callback; a null
        /// callback is skipped.
        /// </summary>
        private IEnumerator IClean(System.Action action)
        {
            yield return IDustClean();

            yield return null;
            action?.Invoke();
        }

        /// <summary>
        /// Closes every close-up and background overlay, locks input, shows the clear text, hides
        /// the banner and stops BGM before the clear screen starts.
        /// </summary>
        private IEnumerator IClear()
        {

            //停止
            yield return CoroutineCommon.Wait(0.5f);
            AllBgUpClose();
            GetUpScreen.AllClose(false);
            EventLock(UI.ToolBarType.All, true);

            //クリア演出
            yield return TextWindowEventShow_Stage("クリア");
            EventLock(UI.ToolBarType.All, true);
            // The banner is hidden only when an AdManager instance exists.
            if (AdManager.Instance != null)
            {
                AdManager.Instance.BannerHide();
            }
            stagebehavior.BGMStop();
            yield return null;
            // With fadetime 0 or clearanima off, the clear event starts directly with no fade.
            if (fadetime > 0 && clearanima)
            {
                GetClear.FadeStart();
            }
            else
            {
                GetClear.EventStart();
            }

        }

        #endregion

        #region 背景

        protected void OnBgShow(string bgtag)
        {

        }

        /// <summary>
        /// Leaving the panel background with the cable in place puts the panel back to its powered
        /// but unread screen.
        /// </summary>
        protected void OnBgClose(string bgtag)
        {

            // If the cable is not yet rendered, the screens are left unchanged.
            if (bgtag == "廊下のパネル")
            {
                if (cable.IsRender)
                {
                    panel_screens[0].IsActive = true;
                    panel_screens[1].IsActive = false;
                }
            }

        }
        #endregion

        #region アップ

        /// <summary>
        /// Closing the remote screen without the right answer hides the error mark and clears the
        /// entered digits, so every attempt starts empty.
        /// </summary>
        protected override void UpCloseEvent(string upobjtag)
        {
            base.UpCloseEvent(upobjtag);

            if(upobjtag == "リモコン画面")
            {
                if (!remoconlock.IsAnswer)
                {
                    remocon_ng.IsActive = false;
                    remoconlock.Init();
                }
            }

        }

        void SetItemUpSerif()
        {
        }

        #endregion

        /// <summary>
        /// Visibility of the arrow buttons is handed to StageBehavior.
        /// </summary>
        protected override void MoveButtonSwitch()
        {
            stagebehavior.ArrowButtonCheck();
        }

        void OnYumekichi()
        {
        }


        /// <summary>
        /// Does nothing until the panel has been read; the first tap shows the close-up and swaps
        /// the foot to its open state, and later taps only show the close-up.
        /// </summary>
        public void OnYumekichiFoot()
        {

            // Until the panel has been read through the glasses, tapping the foot does nothing.
            if (Session.GetBool("st5_panel"))
            {
                if(!Session.GetBool("st5_remocon"))
                {
                    Session.SetBool("st5_remocon", true);
                    StartCoroutine(IYumekichiFootOpen());
                }
                else
                {
                    stagebehavior.OnBgUpShow("ゆめきちの足");
                }
            }    
        }

        /// <summary>
        /// Shows the foot close-up, then swaps foot 0 for foot 1, with input locked throughout.
        /// </summary>
        private IEnumerator IYumekichiFootOpen()
        {
            EventLock(true, true);
            yield return CoroutineCommon.Wait(0.5f);
            stagebehavior.OnBgUpShow("ゆめきちの足");

            EventLock(true, true);
            yield return CoroutineCommon.Wait(0.5f);
            yumekichi_foots[0].IsActive = false;
            yumekichi_foots[1].IsActive = true;

            yield return null;
            EventLock(false, true);
        }

        //スマートグラス取得
        public void OnGetSmartglass()
        {
            // Hides the uncollected glasses object, shows its picked-up state, then adds the item
            // and shows its close-up.
            item.smartglass[0].IsActive = false;
            item.smartglass[1].IsActive = true;

            GetItem.ItemGet("st05_item_Cyberglasses2", "スマートグラス", true);
            GetUpScreen.Show("スマートグラス");
            TextWindowShow_Stage("スマートグラス２をゲット");

        }

        //スマートグラスのアップ
        public void OnSmartGlass()
        {
            // The chip goes in only while the cover is rendered and the chip is the selected item;
            // any other tap toggles the cover.
            if (GetItem.SelectedItem == "翻訳チップ"  && smartglass_cover.IsRender)
            {
                GetItem.ItemUsed("翻訳チップ");
                GetUpScreen.RemoveUpObj("翻訳チップ");
                EventLock(true, true);
                StartCoroutine(ISmartGlassinChip());
            }
            else
            {
                smartglass_cover.IsRender = !smartglass_cover.IsRender;
            }

        }

        /// <summary>
        /// Disabling the cover's collider stops further cover toggles; chips[1] being rendered
        /// afterwards is what OnUseSmartGlass checks.
        /// </summary>
        private IEnumerator ISmartGlassinChip()
        {
            //開く           
            smartglass_cover.IsColl = false;
            yield return CoroutineCommon.Wait(0.5f);
            // The chip animation shows chips[0] first, then replaces it with chips[1] half a
            // second later.
            smartglass_chips[0].IsRender = true;

            yield return CoroutineCommon.Wait(0.5f);
            AudioController.Play("Click");
            smartglass_chips[0].IsRender = false;
            smartglass_chips[1].IsRender = true;

            yield return CoroutineCommon.Wait(0.5f);
            GetUpScreen.Show("スマートグラス");
            GetUpScreen.RemoveUpObj("スマートグラスのアップ");
            EventLock(true, true);
            yield return TextWindowEventShow_Stage("スマートグラス２と翻訳チップ");

            EventLock(true, true);
            yield return null;

            //入力許可
            EventLock(false, true);

        }

        //スマートグラスの試用
        public void OnUseSmartGlass()
        {
            // Needs the chip already in the glasses, the panel powered, and the glasses selected;
            // otherwise, tapping a powered panel only says it can't be read.
            if (smartglass_chips[1].IsRender && panel_screens[0].IsActive && GetItem.SelectedItem == "スマートグラス")
            {
                // Both the chip and the powered panel are required; ItemUsedToFrame is used here
                // where the other items use ItemUsed.
                GetItem.ItemUsedToFrame("スマートグラス");
                GetUpScreen.RemoveUpObj("スマートグラス");
                // The first successful reading plays the reveal and sets st5_panel; later
                // readings, after OnBgClose has reset the screens, only swap them back.
                if(!Session.GetBool("st5_panel"))
                {
                    EventLock(true, true);
                    StartCoroutine(IUseSmartGlass());
                }
                else
                {
                    panel_screens[0].IsActive = false;
                    panel_screens[1].IsActive = true;
                }

            }
            else if (panel_screens[0].IsActive)
            {
                TextWindowShow_Common("読めない");
            }
        }

        private IEnumerator IUseSmartGlass()
        {
            // The flag is set before the first wait, so a tap during the reveal already counts as
            // the panel having been read.
            Session.SetBool("st5_panel", true);
            yield return CoroutineCommon.Wait(0.5f);
            panel_screens[0].IsActive = false;
            panel_screens[1].IsActive = true;

            yield return CoroutineCommon.Wait(0.5f);
            yield return TextWindowEventShow_Stage("読める");

            EventLock(true, true);
            yield return null;

            //入力許可
            EventLock(false, true);

        }
        
        //ケーブルを取る
        public void OnGetCable()
        {
            // Hides the cable in the scene and adds it to the inventory with its close-up and
            // pickup text.
            item.cable.IsActive = false;
            GetItem.ItemGet("st05_item_Cable", "ケーブル", true);
            GetUpScreen.Show("ケーブル");
            TextWindowShow_Stage("ケーブルをゲット");
        }

        //カバー開閉
        public void OnUseCable()
        {
            // The cable is placed only while the cover is rendered and the cable is selected;
            // otherwise a tap toggles the cover.
            if (cable_cover.IsRender && GetItem.SelectedItem == "ケーブル")
            {
                // Turning off the cover's collider stops it toggling once the cable has been
                // placed.
                cable_cover.IsColl = false;
                GetItem.ItemUsed("ケーブル");
                GetUpScreen.RemoveUpObj("ケーブル");
                EventLock(true, true);
                StartCoroutine(IUseCable());
            }
            else
            {
                AudioController.Play("pen_cap2");
                cable_cover.IsRender = !cable_cover.IsRender;
            }

        }

        private IEnumerator IUseCable()
        {
            yield return CoroutineCommon.Wait(0.5f);
         
            AudioController.Play("CD_DVD_OPEN");
            // cable.IsRender is the condition OnBgClose uses to restore the powered screen.
            cable.IsRender = true;

            yield return CoroutineCommon.Wait(0.5f);

            AudioController.Play("Tv");
            // Powering panel_screens[0] here is what lets OnUseSmartGlass read the panel.
            panel_screens[0].IsActive = true;  
            yield return TextWindowEventShow_Stage("通信機械にケーブルセット");

            EventLock(true, true);
            yield return null;

            //入力許可
            EventLock(false, true);

        }

        //チップをとる
        public void OnGetChip()
        {
            // Hides the chip in the scene and adds the translation chip to the inventory.
            item.chip.IsActive = false;
            GetItem.ItemGet("st05_item_Chip", "翻訳チップ", true);
            GetUpScreen.Show("翻訳チップ");
            TextWindowShow_Stage("翻訳チップをゲット");
        }

        //スマートリモコンを取る
        public void OnGetSmartRemocon()
        {
            // The first remote object only loses its collider instead of being deactivated, and
            // the second state is turned on.
            item.smartremocons[0].IsColl = false;
            item.smartremocons[1].IsActive = true;
         
            GetItem.ItemGet("st05_item_RemortCtrl_01", "リモコン", true);
            GetUpScreen.Show("リモコン");
            TextWindowShow_Stage("スマートリモコンをゲット");
        }

        /// <summary>
        /// Called on each CountLock check; fewer than four entries return without any judgement,
        /// for example 4,3 waits for more input.
        /// </summary>
        void RemoconLockCheck(List<int> values)
        {

            //判定中止
            if(values.Count < remoconlock_answer.Count)
            {
                return;
            }

            //正解
            if(MyExtention.ListEqual(values, remoconlock_answer))
            {
                // IsAnswer marks the code as solved, which UpCloseEvent and OnDoor rely on.
                remoconlock.IsAnswer = true;
                EventLock(true, true);
                StartCoroutine(IRemoconLockSucces());
            }
            //不正解
            else
            {
                // On a wrong code the error mark shows for one second, the entries are cleared at
                // once, and an error sound and text follow.
                remocon_ng.IsActive = true;
                CoroutineCommon.Wait(1f, () => { remocon_ng.IsActive = false; });
                remoconlock.Init();
                AudioController.Play("panel_error");
                TextWindowShow_Common("不正解");
            }
        }

        /// <summary>
        /// Plays the success sound, closes the close-up, then enables remocon_btn half a second
        /// later.
        /// </summary>
        private IEnumerator IRemoconLockSucces()
        {
            AudioController.Play("panel_succes");
            yield return CoroutineCommon.Wait(0.5f);
            GetUpScreen.Close();
            EventLock(true, true);

            yield return CoroutineCommon.Wait(0.5f);
            remocon_btn.IsActive = true;

            yield return null;
            EventLock(false, true);

        }

        /// <summary>
        /// The remote only responds on the 通路 background; the item is spent before the door
        /// scene.
        /// </summary>
        public void OnUseRemocon()
        {
            if(GetBgObj.GetBgTag == "通路")
            {
                GetItem.ItemUsed("リモコン");
                EventLock(true, true);
                StartCoroutine(IUseRemocon());
            }
            else
            {
                TextWindowShow_Common("反応しない");
            }
        }

        /// <summary>
        /// Closes the close-up, shows the underground door close-up, then plays the st5_open
        /// animation with input still locked.
        /// </summary>
        private IEnumerator IUseRemocon()
        {
            yield return CoroutineCommon.Wait(0.5f);
            GetUpScreen.Close();
            stagebehavior.OnBgUpShow("通路の地下ドア");

            EventLock(true, true);
            yield return CoroutineCommon.Wait(0.5f);
            door_anima.Play("st5_open");
        }


        /// <summary>
        /// The door responds only to the selected remote after the code is solved; otherwise it
        /// shows the door mark text.
        /// </summary>
        public void OnDoor()
        {
            if (GetItem.SelectedItem == "リモコン" && remoconlock.IsAnswer)
            {
                GetItem.ItemUsed("リモコン");
                EventLock(true, true);
                StartCoroutine(IOpenDoor());
            }
            else
            {
                TextWindowShow_Common("b1の扉のマーク");
            }
        }

        /// <summary>
        /// Input is left locked here; DoorOpenAnimaFinish continues the sequence.
        /// </summary>
        private IEnumerator IOpenDoor()
        {
            yield return CoroutineCommon.Wait(0.5f);
            AudioController.Play("shutter");
            door_anima.Play("st5_open");
        }
        
        /// <summary>
        /// Activates the door and starts the clear sequence after another half second.
        /// </summary>
        public void DoorOpenAnimaFinish()
        {
            door.IsActive = true;
            StartCoroutine(IDoorOpenAnimaFinish());
        }

        private IEnumerator IDoorOpenAnimaFinish()
        {
            yield return CoroutineCommon.Wait(0.5f);
            StartCoroutine(IClear());
        }

    }
