/*
 * Animates a door-lock panel cover: OnOpen plays the open animation and sound, while closing the
 * door-lock up view shows the cover again, hides the key and rewinds the animator to wait.
 */
using UnityEngine;

using UI;

public class St3_PanelCover : MonoBehaviour, IBackGround
{
	[SerializeField]
	GameObject cover;
	[SerializeField]
	GameObject key;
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
		if(bgtag == "食堂のドアロック")
		{
			cover.SetActive(true);
			key.SetActive(false);
			anima.Play("wait");
		}
	} //func

	public void OnOpen()
	{
		AudioController.Play("cover-open");
		anima.Play("open");
	} //func
} //class
