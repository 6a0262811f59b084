/*
 * Switches the character's face animator between once_talk, talk and wait; finishing a talk,
 * including when its up view closes, also hides the mouth sprite.
 */
using UnityEngine;

using UI;

public class Yumekichi : MonoBehaviour 
{
	[SerializeField]
	SpriteRenderer mouth;
	[SerializeField]
	Animator face;

	public void Init()
	{

	} //func

	public void BgUpShow()
	{

	} //func

	public void BgUpClose()
	{
		TalkFinish();
	} //func

	public void OnceTalkStart()
	{
		face.Play("once_talk");
	} //func

	public void TalkStart()
	{
		face.Play("talk");
	} //func

	public void TalkFinish()
	{
		face.Play("wait");
		mouth.enabled = false;
	} //func
} //class
