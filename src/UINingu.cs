/*
 * Records the last pressed or dragged tool as Selected and keeps it after the tool is dropped;
 * IsLock is only stored here.
 */
using UnityEngine;

/// <summary>
/// 忍具パネル(DragDropNinguを押す・ドラッグして置く)
/// </summary>
public class UINingu : MonoBehaviour {
	//忍具の番号(DragDropNinguのindex)
	public enum Index {
		Ningu0,
		Ningu1,
		Ningu2,
	}

	//操作を受けない
	public bool IsLock{get; set;}
	//選んだ忍具(押した・ドラッグした)
	public DragDropNingu Selected{get; private set;}

	public void OnItemPress(DragDropNingu item){
		Selected = item;
	}

	public void OnItemDragDropMove(DragDropNingu item){
		Selected = item;
	}

	public void OnItemDragDropRelease(GameObject surface, DragDropNingu item){
		//置いた後も選んだまま
		Selected = item;
	}
}
