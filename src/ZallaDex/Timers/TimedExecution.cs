/*
 * Runs a callback once accumulated time reaches an interval, keeping the remainder so that
 * intervals do not drift.
 */
using UnityEngine;

namespace ZallaDex.Timers {
	public class TimedExecution {
		private float elapsed;
		protected int pass;
		public delegate void TimedDelegate();

		public bool ExecuteEvery(int msec, float deltaTime, TimedDelegate toCall) {
			elapsed += deltaTime;
			if(elapsed*1000f >= msec) {
				// Example: msec 100 and two steps of 0.06 give 0.12, one call, and 0.02 carried
				// over. There is at most one call per invocation.
				elapsed = elapsed - msec/1000f;
				toCall();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Shares elapsed with ExecuteEvery and alternates the two callbacks by the parity of pass.
		/// </summary>
		public bool ToggleEvery(int msec, float deltaTime, TimedDelegate toCallFirst, TimedDelegate toCallSecond) {
			elapsed += deltaTime;
			if(elapsed*1000f >= msec) {
				elapsed = elapsed - msec/1000f;
				if(pass % 2 == 0) {
					toCallFirst();
				} else {
					toCallSecond();
				}
				pass++;
				return true;
			}
			return false;
		}
	}
}
