using System.Collections.Generic;

namespace StageExtension{
	//押されたキーの確認(入力値を渡す)
	public delegate void PushedKeyCheck(List<int> values);
}
