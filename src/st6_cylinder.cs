/*
 * Switches between two objects in selfs: OnSwitch(true) shows selfs[1] and hides selfs[0]. Closing
 * any close-up, whatever its tag, restores selfs[0] as the active one.
 */
using UnityEngine;
using EasyMobile;
using Malee.List;
using DG.Tweening;
using AdExtension;
using MyUI;

public class st6_cylinder : MonoBehaviour, IBackGround {

	[SerializeField]
	[Reorderable]
	StageExtension.BgObjEventList selfs = null;

	public void Init() {

	}

	public void BgUpShow( string bgtag ) {

	}

	public void BgUpClose( string bgtag ) {

		selfs[0].IsActive = true;
		selfs[1].IsActive = false;

	}

	public void OnSwitch( bool isopen ) {
		OnSwitch( isopen, true );
	}

	public void OnSwitch( bool isopen, bool issound ) {

		selfs[0].IsActive = !isopen;
		selfs[1].IsActive = isopen;
	}



}
