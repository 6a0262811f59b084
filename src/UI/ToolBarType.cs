namespace UI {
	//ロックするバー (All = アイテムバーと下部バー、Bottom = 下部バーだけ)
	public enum ToolBarType {
		All,
		Bottom,
	}
}
