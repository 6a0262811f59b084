/*
 * Builds an ordered tap sequence for a screen panel. Each accepted tap plays the animation named
 * by its index and appends that index. After the animation, MaskAnimaFinish hands the whole list
 * to OnCheck. Closing the close-up, or calling Init, clears the list unless IsAnswer is set.
 */
using UnityEngine;
using EasyMobile;
using Malee.List;
using DG.Tweening;
using System;
using AdExtension;
using System.Collections.Generic;
using MyUI;

public class St7_LeftPC : MonoBehaviour, IBackGround {

	[SerializeField]
	Animator anima;

	bool istap = false;

	List<int> values = new List<int>();
	public event Action<List<int>> OnCheck;

	public bool IsAnswer {
		get;set;
	}

	public void Init() {
		istap = false;
		anima.Play("wait");
		values.Clear();
	}

	public void BgUpShow( string bgtag ) {

	}

	public void BgUpClose( string bgtag ) {
		if( bgtag == "重力制御室の左のPCアップ" && !IsAnswer ) {
			anima.Play("wait");
			values.Clear();
		}
	}

	public void OnScreen( int index ) {

		// Only one tap is taken per animation: istap stays true until the delayed callback in
		// MaskAnimaFinish clears it, and once IsAnswer is true all taps are ignored.
		if( IsAnswer || istap ) { return; }

		istap = true;
		AudioController.Play("select05");
		anima.Play( index.ToString() );

		values.Add(index);
	}

	public void MaskAnimaFinish() {
		CoroutineCommon.Wait( () => {
			istap = false;
			anima.Play("wait");
		});
		// Subscribers receive the live values list rather than a snapshot, so a handler that calls
		// Init empties the same list it was given.
		if( OnCheck != null )
			OnCheck(values);
	}

}
