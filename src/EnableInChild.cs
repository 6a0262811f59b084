/*
 * Each frame copies the Image's enabled state onto the child text, skipping when no child is
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EnableInChild : MonoBehaviour {
    [SerializeField]
    private Image self;
    [SerializeField]
    private TextMeshProUGUI child;

    private void Update() {
        if(this.child != null) {
            this.child.enabled = this.self.enabled;
        }
    }
}
