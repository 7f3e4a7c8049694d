/*
 * Gives the platform services a shared base: an initialized flag that Initialize sets and Dispose
 * clears, a map from generated keys to pending callbacks, and default methods. The defaults do
 * nothing or return neutral values: signal strength 1, an empty country code, no missing
 * permissions, a failed share and no network. A subclass registers a callback to get a key and
 * sends that key to native code. When the reply comes back, the subclass looks the key up and
 * passes the JSON text to InvokeCallback, which parses it into the requested response type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelneLor {
	public abstract class AbstractNativeService : INativeService, IDisposable {
		protected bool initialized;
		protected Dictionary<string, EventHandler> handlerMap = new Dictionary<string, EventHandler>();

		/// <summary>
		/// When callback is null, nothing is parsed. JsonUtility.FromJson throws on text that is
		/// not valid JSON, and fields missing from the JSON keep their defaults.
		/// </summary>
		protected void InvokeCallback<T>(string jsonString, EventHandler callback) where T : ResponseBase {
			if (callback != null) {
				T res = JsonUtility.FromJson(jsonString, typeof(T)) as T;
				callback.Invoke(res);
			}
		}

		/// <summary>
		/// Each registration gets a new key, so handlers waiting at the same time keep their own
		/// slots.
		/// </summary>
		protected string RegisterCallback(EventHandler callback) {
			string key = Guid.NewGuid().ToString();
			handlerMap[key] = callback;
			return key;
		}

		//------------------------------------------------------------
		// mandatory setting
		//------------------------------------------------------------

		public virtual void Initialize() {
			initialized = true;
		}

		public bool IsInitialized() {
			return initialized;
		}

		public virtual void Dispose() {
			initialized = false;
		}

		//------------------------------------------------------------
		// local push
		//------------------------------------------------------------

		public virtual void LocalPush(LocalPushRequest request) {
		}

		//------------------------------------------------------------
		// app utility
		//------------------------------------------------------------

		public virtual void AppReview(string identifier) {
		}

		public virtual double NetworkSignalStrength() {
			return 1;
		}

		public virtual string GetCountryCode() {
			return string.Empty;
		}

		//------------------------------------------------------------
		// android plugin
		//------------------------------------------------------------
		public virtual void GrantRuntimePermissions(List<Constants.Android.Permission> permissions, EventHandler callback) {
		}

		/// <summary>
		/// Returns the permissions that are not held. The default empty list means no permission is
		/// reported as missing.
		/// </summary>
		public virtual List<Constants.Android.Permission> HasPermissions(List<Constants.Android.Permission> permissions) {
			return new List<Constants.Android.Permission>();
		}

		public virtual bool ShareInfo(string title, string message, string imagePath) {
			return false;
		}

		public virtual int CheckNetworkState() {
			return (int) Constants.NetworkState.NONE;
		}

	}
}
