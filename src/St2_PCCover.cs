/*
 * Drives the PC cover animator: Init and closing the PC up view reset it to wait, and OnOpen plays
 * the opening animation with its sound.
 */
using UnityEngine;

using UI;

public class St2_PCCover : MonoBehaviour, IBackGround
{
	[SerializeField]
	Animator anima;

	public void Init()
	{
		anima.Play("wait");
	} //func

	public void BgUpShow(string bgtag)
	{
		
	} //func

	public void BgUpClose(string bgtag)
	{
		if(bgtag == "自室のPC")
		{
			anima.Play("wait");
		}
	} //func

	public void OnOpen()
	{
		AudioController.Play("cover-open");
		anima.Play("open");
	} //func
} //class
