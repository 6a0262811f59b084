/*
 * Switches a suit close-up between two helmet objects: isopen activates helmets[1] and hides
 * helmets[0], and false does the reverse. Closing the close-up tagged 右側の宇宙服 resets it silently.
 */
using UnityEngine;
using EasyMobile;
using Malee.List;
using DG.Tweening;
using AdExtension;
using MyUI;

public class st6_Suit : MonoBehaviour, IBackGround {

	[SerializeField]
	[Reorderable]
	StageExtension.BgObjEventList helmets = null;

	public void Init() {

	}

	public void BgUpShow( string bgtag ) {

	}

	public void BgUpClose( string bgtag ) {

		if( bgtag == "右側の宇宙服" ) {
			OnHelmetSwitch(false, false);
		}


	}

	/// <summary>
	/// The one-argument overload always plays the sound.
	/// </summary>
	public void OnHelmetSwitch( bool isopen ) {
		OnHelmetSwitch(isopen, true);
	}

	public void OnHelmetSwitch( bool isopen, bool issound ) {
		
		if( issound ) {
			AudioController.Play("dvd-case-open1");
		}

		helmets[0].IsActive = !isopen;
		helmets[1].IsActive = isopen;
	}
	

}
