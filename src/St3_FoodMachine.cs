using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

using EscapeSystem;
using UI;

/// <summary>
/// Direction input for the food machine; moves build a list that OK passes to OnCheck.
/// </summary>
public class St3_FoodMachine : MonoBehaviour
{
	//入力値の確認
	public System.Action<List<int>> OnCheck;

	[SerializeField, Malee.Reorderable]
	StageExtension.BgObjEventList levers;
	[SerializeField]
	BoxCollider2D lever_coll;

	//lever_index : -1：なし, 0：↑, 1：→, 2：↓, 3：←
	//入力されたlever_indexの一時保持
	int lever_index;
	Vector3 leverpoint;
	float starttime;
	bool istap;

	//入力値の保持
	List<int> values = new List<int>();
	public BgObjEvent ok;
	public BgObjEvent push_ok;

	public bool IsAnswer { get; set; }

	
	public void Init()
	{
		// Hides the last lit arrow and re-enables swipes; called by Update 0.5 seconds after each
		// input, and by Stage03 on reset.
		levers[lever_index].IsRender = false;
		starttime = 0;
		istap = false;
		lever_coll.enabled = true;
	} //func

	//入力値をクリア
	public void Clear()
	{
		values.Clear();
	} //func

	public void OnLever()
	{
		if(istap || push_ok.IsActive || IsAnswer) return;

		leverpoint = InputEventTrigger.BgTapPoint;
		istap = true;
		ok.IsActive = true;
		push_ok.IsActive = false;
	} //func

	public void OnLeverRelease()
	{
		if(!istap || push_ok.IsActive || IsAnswer) return;

		AudioController.Play("cursor9");

		// A dot of at least 0.75 means within about 41 degrees of an axis; diagonal swipes match
		// none and are dropped.
		Vector3 dir = Vector3.Normalize(InputEventTrigger.BgTapPoint - leverpoint);

		// A discarded swipe keeps the last valid lever_index, since Update and Init index levers with
		// it.
		int last = lever_index;
		lever_index = -1;

		if(Vector3.Dot(dir, Vector3.up) >= 0.75f)
		{
			lever_index = 0;
		} //el
		else if(Vector3.Dot(dir, Vector3.right) >= 0.75f)
		{
			lever_index = 1;
		} //el
		else if(Vector3.Dot(dir, Vector3.down) >= 0.75f)
		{
			lever_index = 2;
		} //el
		else if(Vector3.Dot(dir, Vector3.left) >= 0.75f)
		{
			lever_index = 3;
		} //el

		// A dropped swipe clears istap, so the next touch starts a new swipe.
		if(lever_index == -1)
		{
			lever_index = last;
			istap = false;
			return;
		} //if

		values.Add(lever_index);
		levers[lever_index].IsRender = true;
		starttime = Time.timeSinceLevelLoad;
	} //func


	//方向を指定して入力
	public void OnLever(int index)
	{
		// Button input skips the istap guard and turns the swipe collider off until Init resets
		// it.
		if(push_ok.IsActive || IsAnswer) return;

		AudioController.Play("cursor9");

		istap = true;
		values.Add(index);
		lever_index = index;
		levers[lever_index].IsRender = true;
		starttime = Time.timeSinceLevelLoad;
		lever_coll.enabled = false;
	} //func

	void Update()
	{
		if(IsAnswer) return;

		// The arrow shows for 0.5 seconds; the pressed OK image shows for 0.5 seconds after OK before
		// reverting.
		if(levers[lever_index].IsRender && istap)
		{
			if(Time.timeSinceLevelLoad - starttime >= 0.50f)
			{
				Init();
			} //if
		} //if

		else if(push_ok.IsActive)
		{
			if(Time.timeSinceLevelLoad - starttime >= 0.50f)
			{
				ok.IsActive = true;
				push_ok.IsActive = false;
			} //if
		} //if
	} //func

	public void OnOK()
	{
		if(IsAnswer) return;

		AudioController.Play("decision7");
		starttime = Time.timeSinceLevelLoad;
		ok.IsActive = false;
		push_ok.IsActive = true;

		// Values are not cleared here; the list keeps growing until Clear is called.
		if(OnCheck != null)
		{
			OnCheck(values);
		} //if
	} //func
} //class
