using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ステージ番号と鎖アニメーションのエフェクト管理
/// </summary>
public class PrisonEffect : MonoBehaviour {

	//連鎖アニメ
	[SerializeField]
	Animation chains;

	//ステージナンバー
	[SerializeField]
	List<Image> stageid;

	[SerializeField]
	List<Sprite> numbers;

	//連鎖アニメーションフラグ
	bool ischainfinish;


	//初期化
	public void Init(){
		// Two-digit form pads single-digit IDs, so 7 becomes "07" and both character reads stay in
		// range.
		string sceneid = SceneMerge.GetActiveSceneID().ToString("d2");
		int ones = 0;
		int tens = 0;
		// Index 1 is the ones digit and index 0 the tens digit; for "12" this gives ones = 2 and
		// tens = 1.
		int.TryParse(sceneid[1].ToString() , out ones);
		int.TryParse(sceneid[0].ToString() , out tens);

		//一の位
		stageid[0].sprite = numbers[ones];
		//十の位
		stageid[1].sprite = numbers[tens];

	}

	/// <summary>
	/// Returns the coroutine so callers can yield until the chain animation ends and hides itself.
	/// </summary>
	public Coroutine AnimaEffect(){
		//連鎖オブジェクトをアクティブに
		chains.gameObject.SetActive(true);
		return StartCoroutine(IAnimaEffect());
	}

	public void ChainAnimaFinish(){
		ischainfinish = true;
	}

	IEnumerator IAnimaEffect(){
		//ローディングテキストフェードアウト
		yield return CameraFade.ILoadingTextFadeOut(0.1f);
		//アニメ再生
		chains.Play();
		//連鎖アニメの終了を待つ
		yield return new WaitWhile(()=>chains.isPlaying);
		//アニメーションオブジェクトの非表示
		chains.gameObject.SetActive(false);
		//終了
		yield return null;
	}
}
