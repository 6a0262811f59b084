// Stand-in for TextMeshPro's TextMeshProUGUI (only its enabled state is kept).
using UnityEngine;

namespace TMPro {
	public class TextMeshProUGUI : MonoBehaviour {
	}
}
