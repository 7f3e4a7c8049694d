using UnityEngine;

namespace BelneLor.Util {
	/// <summary>
	/// Phone helpers called from game code.
	/// </summary>
	public static class AndroidManager {
		/// <summary>
		/// Short vibration as touch feedback.
		/// </summary>
		public static void HapticFeedback() {
			Handheld.Vibrate();
		}
	}
}
