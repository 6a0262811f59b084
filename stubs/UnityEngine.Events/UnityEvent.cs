// Stand-in for Unity's UnityEvent (listeners wired in the Inspector are added with AddListener here).
namespace UnityEngine.Events {
	public delegate void UnityAction();

	public class UnityEvent {
		readonly List<UnityAction> calls = new List<UnityAction>();

		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveListener(UnityAction call) { calls.Remove(call); }
		public void Invoke() {
			foreach(UnityAction call in calls.ToArray()) call();
		}
	}
}
