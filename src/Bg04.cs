/*
 * Shows the box as open or closed by toggling two background objects, with an optional open or
 * close sound; closing the box's up view returns it to closed silently.
 */
using UnityEngine;
using DG.Tweening;

using UI;

public class Bg04 : MonoBehaviour, IBackGround
{
	[SerializeField, Malee.Reorderable]
	StageExtension.BgObjEventList boxs;

	public void Init()
	{

	} //func

	public void BgUpShow(string bgtag)
	{

	} //func

	public void BgUpClose(string bgtag)
	{
		if(bgtag == "廊下の箱")
		{
			OnBoxCoverSwitch(false, false);
		} //if
	} //func

	void SoundPlay(string audioid)
	{
		// Stops a clip that is already playing so each call restarts the sound.
		if(AudioController.IsPlaying(audioid))
			AudioController.Stop(audioid);
		AudioController.Play(audioid);
	} //func

	public void OnBoxCoverSwitch(bool isopen)
	{
		OnBoxCoverSwitch(isopen, true);
	} //func

	public void OnBoxCoverSwitch(bool isopen, bool issound)
	{
		if(issound)
		{
			if(isopen) SoundPlay("box_open");
			else SoundPlay("box_close");
		} //if

		boxs[0].IsActive = !isopen;
		boxs[1].IsActive = isopen;
	} //func
} //class
