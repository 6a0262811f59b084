/*
 * Shows the manager's current background name in the label when Init is called.
 */
using UnityEngine;

public class LocationBar : MonoBehaviour, UI.IUIObject {
    [SerializeField]
    private UILabel label;

    public void Init(BaseGameManager _manager) {
        this.label.text = _manager.GetBgObj.GetBgName;
    }
}
