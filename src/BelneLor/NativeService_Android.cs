/*
 * Implements the Android native service by calling a Java facade object through Unity's JNI
 * bridge, and by putting back together the replies that arrive through OnEvent. A reply can come
 * in several messages. The first carries the method name, the callback key, the total body length
 * and the start of the body; later messages append body text until the declared length is reached.
 * At that point the registered callback is run and removed. The facade is static, so all instances
 * share it, and Initialize must create it before any method that calls it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

namespace BelneLor {
	public sealed class NativeService_Android : AbstractNativeService {
		private static string MAIN_CLASS = "com.unity3d.player.UnityPlayer";
		private static string FACADE_CLASS = "com.belnelor.library.MainFacade";
		private static string PERMISSION_PREFIX = "android.permission.";

		/// <summary>
		/// Static, so all instances share it; null before Initialize and after Dispose.
		/// </summary>
		private static AndroidJavaObject facade;

		private string responseMethod = string.Empty;
		private string responseKey = string.Empty;
		private StringBuilder responseMessage = new StringBuilder(2048);
		/// <summary>
		/// Declared body length of the reply being assembled; 0 between replies.
		/// </summary>
		private int responseMessageLength;

		public void OnEvent(string msg) {
			// An empty buffer means a new reply starts here. A first message with an empty body
			// and a nonzero length leaves the buffer empty, so the next message is parsed as a
			// header again.
			if (responseMessage.Length == 0) {
				// These locals shadow the fields of the same names; "this." selects the fields
				// below.
				int responseMessageLength = 0;
				string responseMessage = string.Empty;
				try {
					// message form = {MethodName}:{key}:{responseMessageLength}:{responseMessage}
					int index1 = msg.IndexOf(':');
					// If a colon is missing, IndexOf returns -1 and Substring throws, and the
					// catch drops the message. Example:
					// "onGrantPermissions:k1:18:{"responseCode":0}" gives method
					// onGrantPermissions, key k1 and length 18, and its 18-character body is
					// complete at once.
					int index2 = msg.IndexOf(':', index1 + 1);
					int index3 = msg.IndexOf(':', index2 + 1);

					responseMethod = msg.Substring(0, index1);
					responseKey = msg.Substring(index1 + 1, index2 - index1 - 1);
					responseMessageLength = int.Parse(msg.Substring(index2 + 1, index3 - index2 - 1));
					// Only the first three colons split fields, so the body may contain colons.
					responseMessage = msg.Substring(index3 + 1);
				} catch (Exception) {
					return;
				}

				this.responseMessage.Append(responseMessage);
				this.responseMessageLength = responseMessageLength;
				// Length is counted in UTF-16 chars of the C# string. A body shorter than declared
				// waits for more messages.
				if (responseMessage.Length != responseMessageLength) {
					return;
				}
			} else {
				responseMessage.Append(msg);
				// The reply is dispatched only when the buffer length equals the declared length
				// exactly.
				if (responseMessage.Length != responseMessageLength) {
					return;
				}
			}

			// A method name that is not in Callbacks makes Enum.Parse throw here, and a body that
			// is not JSON makes the parse throw; the throw is not caught, but the reset still runs.
			try {
				Constants.Callbacks method = (Constants.Callbacks) Enum.Parse(typeof(Constants.Callbacks), responseMethod);
				string responseMessageStr = responseMessage.ToString();
				EventHandler handler;
				// A key with no registered handler is ignored, and the finally block still clears
				// the reply.
				if (handlerMap.TryGetValue(responseKey, out handler)) {
					switch (method) {
						case Constants.Callbacks.onGrantPermissions:
							InvokeCallback<ResponseBase>(responseMessageStr, handler);
							break;
						case Constants.Callbacks.onGrantPermissionsFail:
							InvokeCallback<ResponseBase>(responseMessageStr, handler);
							break;
					}

					// Each handler runs at most once. If parsing throws before this line, the
					// entry stays in the map.
					handlerMap.Remove(responseKey);
				}
				else {
					// Unknown redirect
				}
			} finally {
				// reset
				responseMethod = responseKey = string.Empty;
				// An empty buffer makes the next message be read as a new header.
				responseMessage.Length = responseMessageLength = 0;
			}
		}

		//------------------------------------------------------------
		// mandatory setting
		//------------------------------------------------------------
		public override void Initialize() {

			//* if a duplicated call is requested, you should check down a process.
			this.initialized = true;
			// The facade is built once and reused until Dispose clears it, so repeated Initialize
			// calls do not create another one.
			if (NativeService_Android.facade == null) {
				AndroidJavaClass clazz = new AndroidJavaClass(MAIN_CLASS);
				NativeService_Android.facade = new AndroidJavaObject(FACADE_CLASS);
				
				// Hands the current Unity activity to the Java facade.
				facade.Call("initialize", clazz.GetStatic<AndroidJavaObject>("currentActivity"));
			}
		}

		/// <summary>
		/// Calls Java dispose before releasing the JNI reference, then clears the static so that a
		/// later Initialize builds a new facade.
		/// </summary>
		public override void Dispose() {
			this.initialized = false;
			if (NativeService_Android.facade != null) {
				facade.Call("dispose");
				facade.Dispose();
				NativeService_Android.facade = null;
			}
		}

		//---------------------------------------------------------
		// app utility
		//---------------------------------------------------------
		public override void AppReview(string identifier) {
			string url = "market://details?id=" + identifier;
			Application.OpenURL(url);
		}

		/// <summary>
		/// Like the other facade calls, this throws if Initialize has not created the facade.
		/// </summary>
		public override double NetworkSignalStrength() {
			return facade.Call<double>("networkSignalStrength");
		}

		public override string GetCountryCode() {
			return facade.Call<string>("getCountryCode");
		}

		//---------------------------------------------------------
		// android plugin
		//---------------------------------------------------------

        public override void GrantRuntimePermissions(List<Constants.Android.Permission> permissions, EventHandler callback) {
			// Example: [CAMERA, RECORD_AUDIO] becomes
			// "android.permission.CAMERA:android.permission.RECORD_AUDIO".
			string[] perms = permissions.Select(permission => { return PERMISSION_PREFIX + permission.ToString(); }).ToArray();
			// The key goes to Java and comes back in the reply header, which lets OnEvent find
			// this callback.
			string key = RegisterCallback(callback);
			facade.Call("grantPermissions", key, string.Join(":", perms));
		}

		public override List<Constants.Android.Permission> HasPermissions(List<Constants.Android.Permission> permissions) {
			// Makes one JNI call per permission. An empty result means every permission asked
			// about is held.
			List<Constants.Android.Permission> not = new List<Constants.Android.Permission>();
            foreach(Constants.Android.Permission permission in permissions) {
				if(!HasPermission(permission)) {
					not.Add(permission);
				}
			}
			return not;
		}

		private bool HasPermission(Constants.Android.Permission permission) {
			// Concatenating the enum uses its member name, for example android.permission.CAMERA.
			return facade.Call<bool>("hasPermission", PERMISSION_PREFIX + permission);
		}

		public override bool ShareInfo(string title, string message, string imagePath) {
			// Packs the title, message and image path into one JSON string for the Java side.
			string json = JsonUtility.ToJson(new ShareData(title, message, imagePath));
			return facade.Call<bool>("shareInfo", json);
		}

		public override int CheckNetworkState() {
			return facade.Call<int>("checkNetworkState");
		}
	}
}
