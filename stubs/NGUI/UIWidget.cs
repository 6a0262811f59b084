// Stand-in for NGUI's UIWidget, UILabel and UI2DSprite (NGUI is not available here).
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;

	public float alpha { get => color.a; set => color.a = value; }
	public GameObject cachedGameObject => gameObject;
}

public class UILabel : UIWidget {
	string mText = "";

	// what the person reads: each set prints "label: TEXT"
	public string text {
		get => mText;
		set { mText = value; Engine.Print("label: " + value); }
	}
}

public class UI2DSprite : UIWidget {
	public Sprite sprite2D { get; set; }
}
