/*
 * Implements a Unity button-panel lock. It records the indices of tapped buttons and passes that
 * list to OnCheck subscribers, either after every tap or only when OK is pressed, depending on
 * inputtype. Awake caches each button's SpriteRenderer and starting colour. Init restores the
 * panel, Clear greys or resets it, and Update drives the timed recovery from starttime and
 * interval. Setting IsAnswer freezes the panel, because Init, OnButtonTap and Update all return
 * early.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lockです
/// 毎回ボタン盤は押されたカウントの記録はクリアされる
/// 押した回数だけ記録して、外部で、数字を更に詰めてくる
/// </summary>
public class CountLock : MonoBehaviour
{
    private enum ButtonType
    {
        NONE,
        ANIMA,
    }

    private enum InputType
    {
        NONE,
        OK,
    }

    [SerializeField]
    private InputType inputtype = InputType.NONE;

    [SerializeField]
    private ButtonType buttontype = ButtonType.NONE;

    [SerializeField]
    private Collider2D okbutton = null;

    [SerializeField, Malee.Reorderable]
    private StageExtension.Collider2DList buttons;

    [SerializeField, Malee.Reorderable]
    private StageExtension.SpriteRenderList normals = null;

    [SerializeField]
    private float interval = 1f;

    private SpriteRenderer ok_render = null;
    private Color ok_initcolor;

    /// <summary>
    /// Awake adds to renders and initcolors together, so their lengths match, but buttons without a
    /// SpriteRenderer are skipped, so an index here need not match the same index in buttons.
    /// </summary>
    private List<SpriteRenderer> renders = new List<SpriteRenderer>();
    private List<Color> initcolors = new List<Color>();

    /// <summary>
    /// Holds the level time of the last ANIMA Clear or NONE-mode tap. It starts at 0, so NONE mode
    /// counts its first interval from level load.
    /// </summary>
    private float starttime;
    /// <summary>
    /// Stores tapped indices in tap order, keeping duplicates. Subscribers receive this same list
    /// object, which Clear and Init later empty.
    /// </summary>
    private List<int> pushkeys = new List<int>();
    public event Action OnPushButton = null;

    public event StageExtension.PushedKeyCheck OnCheck = null;

    public bool IsAnswer { get; set; }

    public bool IsClear { get; private set; }

    private void Awake()
    {
        starttime = 0;
        for (int i=0; i < buttons.Count; i++)
        {
            SpriteRenderer rend = buttons[i].GetComponent<SpriteRenderer>();
            if (rend != null)
            {
                renders.Add(rend);
                initcolors.Add(rend.color);
            }
        }

        // The OK renderer and its colour are cached only for OK input, so later OK colour changes
        // are skipped otherwise.
        if(inputtype == InputType.OK && okbutton != null)
        {
            ok_render = okbutton.GetComponent<SpriteRenderer>();
            ok_initcolor = ok_render.color;
        }
    }

    public void Init()
    {
        // Once answered, Init leaves the panel in its solved look.
        if (IsAnswer == true)
            return;

        pushkeys.Clear();
        starttime = 0;

        IsClear = false;
        if (buttontype == ButtonType.ANIMA)
        {
            for(int i=0; i < renders.Count && i < initcolors.Count; i++)
            {
                renders[i].color = initcolors[i];
            }
            for(int i = 0; i < buttons.Count; i++)
            {
                buttons[i].enabled = true;
            }
            if (ok_render != null)
                ok_render.color = ok_initcolor;
            if (okbutton != null)
                okbutton.enabled = true;
        }
        else if (buttontype == ButtonType.NONE)
        {
            for(int i=0; i < buttons.Count; i++)
            {
                buttons[i].enabled = true;
            }
            for(int i=0; i < normals.Count; i++)
            {
                normals[i].enabled = false;
            }
        }
    }

    public void Clear()
    {
        pushkeys.Clear();

        if(buttontype == ButtonType.ANIMA)
        {
            // Stamping the time lets Update call Init after interval seconds. For example, a Clear
            // at 10.0s with an interval of 1 restores the panel on the first frame at or after
            // 11.0s.
            starttime = Time.timeSinceLevelLoad;
            IsClear = true;
            for (int i = 0; i < renders.Count; i++)
            {
                renders[i].color = Color.gray;
            }
            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].enabled = false;
            }
            if (ok_render != null)
                ok_render.color = Color.gray;
            if (okbutton != null)
                okbutton.enabled = false;
        }
        else if (buttontype == ButtonType.NONE)
        {
            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].enabled = true;
            }
            for (int i = 0; i < normals.Count; i++)
            {
                normals[i].enabled = false;
            }
        }
    }

    public void OnButtonTap(int index)
    {
        // IsClear is set only by ANIMA Clear, so taps are ignored during that greyed recovery
        // period.
        if (IsAnswer || IsClear)
            return;

        if (buttontype == ButtonType.ANIMA)
        {
            buttons[index].enabled = false;
        }
        else if(buttontype == ButtonType.NONE)
        {
            // With no normals assigned, NONE mode only records the tap and leaves every button
            // enabled.
            if (normals.Count > 0)
            {
                for (int i = 0; i < buttons.Count; i++)
                {
                    buttons[i].enabled = false;
                }
                if (normals[index] != null)
                {
                    normals[index].enabled = true;
                }
                // Restarts the lockout; Update re-enables the buttons and hides the highlights
                // interval seconds later.
                starttime = Time.timeSinceLevelLoad;
            }
        }
        AudioController.Play("panel_button");
        pushkeys.Add(index);

        if (OnPushButton != null)
        {
            OnPushButton();
        }
        if(OnCheck != null)
        {
            // With no OK step, each tap sends the whole sequence so far. For example, taps on 2
            // then 0 send [2, 0].
            if(inputtype == InputType.NONE)
            {
                OnCheck(pushkeys);
            }
        }
    }

    /// <summary>
    /// Runs even when answered or cleared, and leaves pushkeys untouched, so emptying the list is
    /// left to Clear or Init.
    /// </summary>
    public void OnOK()
    {
        if (OnPushButton != null)
        {
            OnPushButton();
        }
        if (OnCheck != null)
        {
            if (inputtype == InputType.OK)
            {
                OnCheck(pushkeys);
            }
        }
    }

    private void Update()
    {
        if (IsAnswer)
            return;

        if (buttontype == ButtonType.ANIMA)
        {
            if (IsClear)
            {
                if (IsAnswer)
                    return;
                float timer = Time.timeSinceLevelLoad - starttime;
                // Buttons are re-disabled on every frame until Init runs.
                for (int i = 0; i < buttons.Count; i++)
                {
                    buttons[i].enabled = false;
                }
                if (timer >= interval)
                {
                    Init();
                }
            }
        }
        else if (buttontype == ButtonType.NONE)
        {
            // Runs every frame, so once interval has passed since the last tap, the buttons stay
            // enabled and the highlights stay hidden.
            float timer = Time.timeSinceLevelLoad - starttime;
            if (timer >= interval)
            {
                for (int i = 0; i < buttons.Count; i++)
                {
                    buttons[i].enabled = true;
                }
                for (int i = 0; i < normals.Count; i++)
                {
                    normals[i].enabled = false;
                }
            }
        }
    }
}
