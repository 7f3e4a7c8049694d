/*
 * Implements the iOS native service by forwarding each call to C functions linked into the app
 * binary, which "__Internal" in DllImport selects. Initialize and Dispose set the base flag and
 * then call the native setup and teardown. Share data crosses the boundary as one JSON string.
 * Permission and network-state calls are not overridden, so they return the base defaults.
 */
using System.Runtime.InteropServices;
using UnityEngine;

namespace BelneLor {
	public sealed class NativeService_iOS : AbstractNativeService {

		[DllImport("__Internal")]
		private static extern void _initialize();


		[DllImport("__Internal")]
		private static extern void _dispose();

		[DllImport("__Internal")]
		private static extern void _localPush(string title, string message, int notificationId);

		[DllImport("__Internal")]
		private static extern void _appReview(string identifier);

		[DllImport("__Internal")]
		private static extern double _networkSignalStrength();

		[DllImport("__Internal")]
		private static extern bool _shareInfo(string json);

		[DllImport("__Internal")]
		private static extern string _getCountryCode();

		public override void Initialize() {
			this.initialized = true;
			_initialize();
		}

		public override void Dispose() {
			this.initialized = false;
			_dispose();
		}

		///-----------------------------------------------
		/// local push
		///-----------------------------------------------
		public override void LocalPush(LocalPushRequest request) {
			// Passes the fields as separate arguments to the native function; request must not be
			// null.
			string title = request.title;
			string message = request.message;
			int notificationId = request.notificationId;
			_localPush(title, message, notificationId);
		}

		///-----------------------------------------------
		/// app utility
		///-----------------------------------------------
		public override void AppReview(string identifier) {
			_appReview(identifier);
		}

		public override double NetworkSignalStrength() {
			return _networkSignalStrength();
		}

		public override bool ShareInfo(string title, string message, string imagePath) {
			// Builds the same JSON shape as on Android, from ShareData's public fields.
			string json = JsonUtility.ToJson(new ShareData(title, message, imagePath));
			return _shareInfo(json);
		}

		public override string GetCountryCode() {
			return _getCountryCode();
		}

	}
}
