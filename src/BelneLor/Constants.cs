/*
 * Holds the plugin's shared names and codes: the scene object that receives native messages,
 * response codes, the callback names that native replies carry, Android permission names and
 * network state values.
 */
namespace BelneLor {
	public static class Constants {

		//Collection Define
		public const string UNITY_OBJECT = "BelneLorPlugin";

		//Result Code
		public static class ResponseCode {
			public static int SUCCESS = 0;
			public static int USER_CANCELD = 1;
			public static int ILLEGAL_ARGUMENT_EXCEPTION = -1000;
			public static int JSON_PARSE_EXCEPTION = -1001;
			public static int NULL_REFERENCE_EXCEPTION = -1002;
		}

		/// <summary>
		/// Names must match the method part of a native reply exactly, because
		/// NativeService_Android parses it with Enum.Parse.
		/// </summary>
		public enum Callbacks {
			onGrantPermissions,
			onGrantPermissionsFail,
		}

		// android
		public static class Android {
			/// <summary>
			/// Each name is sent to Java as "android.permission." followed by the member name, so
			/// names must match the Android constants.
			/// </summary>
			public enum Permission {
				READ_CALENDAR,
				WRITE_CALENDAR,
				CAMERA,
				READ_CONTACTS,
				WRITE_CONTACTS,
				GET_ACCOUNTS,
				ACCESS_FINE_LOCATION,
				ACCESS_COARSE_LOCATION,
				RECORD_AUDIO,
				READ_PHONE_STATE,
				CALL_PHONE,
				READ_CALL_LOG,
				WRITE_CALL_LOG,
				ADD_VOICEMAIL,
				USE_SIP,
				PROCESS_OUTGOING_CALLS,
				BODY_SENSORS,
				SEND_SMS,
				RECEIVE_SMS,
				READ_SMS,
				RECEIVE_WAP_PUSH,
				RECEIVE_MMS,
				READ_EXTERNAL_STORAGE,
				WRITE_EXTERNAL_STORAGE,
			}
		}

		/// <summary>
		/// CheckNetworkState returns these as ints, and NONE is 0.
		/// </summary>
		public enum NetworkState {
			NONE,
			WIFI,
			MOBILE_DATA,
		}
	}
}
