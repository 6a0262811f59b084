// Stand-in for UnityEngine's YieldInstruction, Coroutine, WaitForSeconds and WaitWhile (Unity engine, not
// available here), and the engine's coroutine runner. A coroutine may yield null (next frame),
// WaitForSeconds (simulated time), WaitWhile, a Coroutine (until it ends) or an IEnumerator (run as a
// sub-coroutine, waited for). It never resumes in the frame it yielded, and ends with its object.
using System.Collections;

namespace UnityEngine {
	public class YieldInstruction {
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitWhile {
		internal readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
	}

	public sealed class Coroutine : YieldInstruction {
		static readonly List<Coroutine> running = new List<Coroutine>();

		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object wait;	// what the coroutine waits on
		float wake;	// WaitForSeconds: Time.time to go on
		int frame;	// the frame it yielded in
		internal bool done;

		Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			stack.Push(routine);
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine) {
			var co = new Coroutine(owner, routine);
			running.Add(co);
			co.Step();
			return co;
		}

		// runs until the next wait
		void Step() {
			while(!done) {
				if(!stack.Peek().MoveNext()) {
					stack.Pop();
					if(stack.Count == 0) Finish();
					continue;
				}
				wait = stack.Peek().Current;
				frame = Time.frames;
				switch(wait) {
				case WaitWhile w when !w.predicate(): continue;
				case Coroutine c when c.done: continue;
				case WaitForSeconds s: wake = Time.time + s.seconds; return;
				case IEnumerator e: stack.Push(e); continue;
				default: return;
				}
			}
		}

		// those waiting on this coroutine go on at once, as in Unity
		void Finish() {
			done = true;
			foreach(Coroutine co in running.ToArray()) {
				if(!co.done && co.wait == this) co.Step();
			}
		}

		bool Ready => Time.frames > frame && wait switch {
			WaitForSeconds => Time.time >= wake - 0.0001f,
			WaitWhile w => !w.predicate(),
			Coroutine c => c.done,
			_ => true,
		};

		// waits on time or the next frame, or is free to go on (a WaitWhile that holds, or another coroutine, is not busy)
		bool Busy => !done && wait switch {
			WaitWhile w => !w.predicate(),
			Coroutine c => c.done,
			_ => true,
		};

		internal static void Tick() {
			foreach(Coroutine co in running.ToArray()) {
				if(co.done) continue;
				if(!co.owner || !co.owner.gameObject.activeInHierarchy) co.done = true;
				else if(co.Ready) co.Step();
			}
			running.RemoveAll(co => co.done);
		}

		internal static bool AnyBusy => running.Exists(co => co.Busy);

		internal static void StopAll(MonoBehaviour owner) {
			foreach(Coroutine co in running) {
				if(ReferenceEquals(co.owner, owner)) co.done = true;
			}
		}

		internal static void Clear() {
			foreach(Coroutine co in running) co.done = true;
			running.Clear();
		}
	}
}
