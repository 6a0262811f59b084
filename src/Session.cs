//プレイ中のフラグ (ステージの開始で消す)
public class Session : Flags<Session> {
}
