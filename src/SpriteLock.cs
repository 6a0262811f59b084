/*
 * Cycles each button's sprite through a shared sprite list on every press and keeps one sprite
 * index per button. A press can be blocked by IsAnswer or by an OnPush handler. Otherwise it plays
 * a sound, advances that button's index and reports all indices through OnCheck.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Malee;
using UnityEngine.UI;

public class SpriteLock : MonoBehaviour
{
    [Reorderable]
    public StageExtension.SpriteList sprites;

    //-------------------------------
    // private
    //-------------------------------
    [SerializeField][Reorderable]
    private StageExtension.ButtonSpriteList buttons;
    /// <summary>
    /// One sprite index per button, zero-filled in Awake, so presses before Awake find no entries.
    /// </summary>
    private List<int> pushkeys = new List<int>();

    //------------------------------
    // public
    //------------------------------
    public event StageExtension.PushedKeyCheck OnCheck;
    public event Func<bool> OnPush;
    public event Action OnSound;

    public bool IsAnswer{get; set;}

    //------------------------------
    // 関数
    //------------------------------
    void Awake()
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            pushkeys.Add(0);
        }
    }

    public void OnButtonKey(int index)
    {
        if (IsAnswer)return;
        if(OnPush!= null)
        {
            // A handler returning false vetoes the press before any sound or sprite change.
            if(OnPush() == false)
                return;
        }
        if(OnSound == null)
        {
            AudioController.Play("panel_button");
        }
        else{
            OnSound();
        }
        // Wraps to zero after the last sprite: with 3 sprites, index 2 becomes 0.
        pushkeys[index] = (pushkeys[index] >= sprites.Count-1)?0:pushkeys[index]+1;
        buttons[index].GetSprite = sprites[pushkeys[index]];
        if (OnCheck != null)
        {
            // Handlers get the list itself, already updated for this press.
            OnCheck(pushkeys);
        }
    }
}
