/*
 * Drives a box whose lid is shown by swapping two background objects, with an optional open or
 * close sound. Closing the up-view for either box tag resets the lid to closed without sound.
 * Replaying a sound first stops it if it is playing, so it restarts from the beginning.
 */
using UnityEngine;
using Malee;
using EscapeSystem;
using StageExtension;

/// <summary>
/// BG制御用テンプレート
/// </summary>
public class Bg05 : MonoBehaviour, IBackGround {
    [SerializeField]
    [Reorderable]
    private BgObjEventList boxs;


    //初期化
    public void Init() {
    }

    //擬似 上からのオブジェクト出現表示
    public void BgUpShow(string bgtag) {

    }

    //擬似 上からのオブジェクト表示を閉じたら何かする
    public void BgUpClose(string bgtag) {
        switch (bgtag) {
            case "整備室の箱":
                OnBoxCoverSwitch(false,false);
                break;
            case "エンジンの箱":
                OnBoxCoverSwitch(false, false);
                break;
        }
    }

    /// <summary>
    /// 音鳴らす
    /// </summary>
    /// <param name="audioid"></param>
    void SoundPlay(string audioid) {
        if (AudioController.IsPlaying(audioid)) {
            AudioController.Stop(audioid);
        }

        AudioController.Play(audioid);

    }

    /// <summary>
    /// 箱のふた切り替え
    /// </summary>
    /// <param name="isopen"></param>
    public void OnBoxCoverSwitch(bool isopen) {
        OnBoxCoverSwitch(isopen, true);
    }

    /// <summary>
    /// 箱のふた切り替え
    /// </summary>
    /// <param name="isopen"></param>
    public void OnBoxCoverSwitch(bool isopen,bool issound) {
        if (issound) {
            if (isopen) {
                SoundPlay("box_open");
            } else {
                SoundPlay("box_close");
            }
        }

        // Entry 0 is the closed lid and entry 1 the open one, so boxs needs at least two entries,
        // and exactly one of them is active after each call.
        boxs[0].IsActive = !isopen;
        boxs[1].IsActive = isopen;
    }
}
