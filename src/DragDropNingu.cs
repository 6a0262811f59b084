/*
 * Drag-and-drop piece for NGUI that reports to a UINingu manager. A click goes to OnItemPress. A
 * drag swaps the resting sprite for move_sprite and doubles the scale while moving. On release it
 * restores both, then passes the drop surface to the manager. While manager.IsLock is set, clicks
 * and drag starts return early.
 */
using UnityEngine;
using System;

public class DragDropNingu : UIDragDropItem {
    #region Serialize Fields
    [SerializeField]
    private UINingu manager;
    [SerializeField]
    private UI2DSprite self;
    [SerializeField]
    private Sprite init_sprite;
    [SerializeField]
    private Color init_color;
    [SerializeField]
    private UI2DSprite move_sprite;    
    [SerializeField]
    private UI2DSprite notuse;
    [SerializeField]
    private int index;
    #endregion

    #region Field
    private bool isuse = true;
    #endregion

    #region Property
    /// <summary>
    /// Reads and writes the active state of self's GameObject; with no self assigned it reads false
    /// and ignores writes.
    /// </summary>
    public bool IsActive {
        get {
            if(this.self != null) {
                return this.self.cachedGameObject.activeSelf;
            }
            return false;
        }
        set {
            if(this.self != null) {
                this.self.SetActive(value);
            }
        }
    }
    
    /// <summary>
    /// The setter returns early when the value is unchanged, so the overlay and color only change
    /// on a real switch. False enables notuse and grays move_sprite; true restores init_color.
    /// </summary>
    public bool IsUse {
        get {
            return this.isuse;
        }
        set {
            if(this.isuse == value) {
                return;
            }
            this.isuse = value;
            if(this.notuse != null) {
                this.notuse.enabled = !this.isuse;
            }
            if(this.move_sprite != null) {
                this.move_sprite.color = (!this.isuse) ? Color.gray : this.init_color;
            }
        }
    }

    public Vector3 LocalScale {
        get {
            return this.mTrans.localScale;
        }
        set {
            this.mTrans.localScale = value;
        }
    }

    public int Index {
        get {
            return this.index;
        }
    }
    #endregion

    #region Method
    public bool IsIndexCheck(UINingu.Index value) {
        return (this.index == (int)value);
    }
    
    private void OnItemClick() {
        if(this.manager.IsLock) {
            return;
        }
        
        this.manager.OnItemPress(this);
    }

    /// <summary>
    /// When locked it returns before base.OnDragDropStart, so no drag begins and the sprites stay
    /// as they are.
    /// </summary>
    protected override void OnDragDropStart() {
        if(this.manager.IsLock) {
            return;
        }
        
        this.move_sprite.enabled = true;
        this.self.enabled = false;
        base.OnDragDropStart();
    }

    protected override void OnDragDropMove(Vector2 delta) {
        this.LocalScale = Vector3.one*2f;
        base.OnDragDropMove(delta);
        this.manager.OnItemDragDropMove(this);
    }

    /// <summary>
    /// Scale and sprites are restored before the base release runs and the manager hears of the
    /// drop. IsUse is then set back to true, which clears the not-use overlay.
    /// </summary>
    protected override void OnDragDropRelease(GameObject surface) {
        this.LocalScale = Vector3.one;
        this.move_sprite.enabled = false;
        this.self.enabled = true;
        base.OnDragDropRelease(surface);
        this.manager.OnItemDragDropRelease(surface, this);
        this.IsUse = true;
    }
    #endregion
}
