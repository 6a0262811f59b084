/*
 * A button whose sprite can be read and replaced; the dial lock swaps digit images through it.
 */
using UnityEngine;

namespace StageExtension{
	/// <summary>
	/// 絵を差し替えるボタン(ダイヤル錠)
	/// </summary>
	[RequireComponent(typeof(SpriteRenderer))]
	public class ButtonSprite : MonoBehaviour {
		public Sprite GetSprite{
			get { return GetComponent<SpriteRenderer>().sprite; }
			set { GetComponent<SpriteRenderer>().sprite = value; }
		}
	}
}
