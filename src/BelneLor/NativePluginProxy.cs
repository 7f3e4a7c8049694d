using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Plugins.BelneLor.Scripts.Service;

namespace BelneLor {
	public sealed class NativePluginProxy : MonoBehaviour {

		#region Singleton
		static NativePluginProxy _instance = null;

		public static NativePluginProxy Instance {
			get {
				if(_instance == null) {
					GameObject go = GameObject.Find(Constants.UNITY_OBJECT);

					if(go == null) {
						go = new GameObject(Constants.UNITY_OBJECT);
					}

					_instance = go.GetComponent<NativePluginProxy>();
					if(_instance == null) {
						_instance = go.AddComponent<NativePluginProxy>();
					}

					DontDestroyOnLoad(go);
				}

				return _instance;
			}
		}
		#endregion

		private INativeService NativeService {
			get; set;
		}

		private void Awake() {
#if UNITY_EDITOR && ANDROID_AUTO_TEST
			NativeService = new NativeService_Editor();
#elif UNITY_EDITOR
			NativeService = new NativeService_Editor();
#elif UNITY_IOS
			NativeService = new NativeService_iOS();
#elif UNITY_ANDROID
			NativeService = new NativeService_Android();
#endif
		}

		//---------------------------------------------------------
		// property
		//---------------------------------------------------------
		public void Initialize() {
			NativeService.Initialize();
		}

		public bool IsInitialized() {
			return NativeService.IsInitialized();
		}

		public void LocalPush(string title, string message, int notificationId) {
			NativeService.LocalPush(new LocalPushRequest() {
				title = title,
				message = message,
				notificationId = notificationId
			});
		}

		public void AppReview(string identifier) {
			NativeService.AppReview(identifier);
		}

		public double NetworkSignalStrength() {
			return NativeService.NetworkSignalStrength();
		}

		public string GetCountryCode() {
			return NativeService.GetCountryCode();
		}

		//---------------------------------------------------------
		// functions
		//---------------------------------------------------------
		public void GrantRuntimePermissions(List<Constants.Android.Permission> permissions, EventHandler callback) {
#if UNITY_ANDROID && !UNITY_EDITOR
			NativeService.GrantRuntimePermissions(permissions, callback);
#else
			callback.Invoke(new ResponseBase() { responseCode = Constants.ResponseCode.SUCCESS });
#endif
		}

		public List<Constants.Android.Permission> HasPermissions(List<Constants.Android.Permission> permissions) {
#if UNITY_ANDROID && !UNITY_EDITOR
			return NativeService.HasPermissions(permissions);
#else
			return new List<Constants.Android.Permission>();
#endif
		}

		public bool ShareInfo(string title, string message, string imagePath) {
			return NativeService.ShareInfo(title, message, imagePath);
		}

		// The Java side's UnitySendMessage to this object goes on to the Android service.
		private void OnEvent(string msg) {
			(NativeService as NativeService_Android).OnEvent(msg);
		}

		public int CheckNetworkState() {
#if UNITY_ANDROID && !UNITY_EDITOR
			return NativeService.CheckNetworkState();
#else
			return (int) Constants.NetworkState.WIFI;
#endif
		}

	}
}
