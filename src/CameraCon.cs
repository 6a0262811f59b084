/*
 * Holds the background and UP cameras so other code reaches both through one reference.
 */
using UnityEngine;

/// <summary>
/// 背景カメラと上部スクリーンカメラ
/// </summary>
public class CameraCon : MonoBehaviour {
	[SerializeField]
	BgCamera bgcamera;
	[SerializeField]
	UpCamera upcamera;

	public BgCamera GetBgCamera { get { return bgcamera; } }
	public UpCamera GetUpCamera { get { return upcamera; } }
}
