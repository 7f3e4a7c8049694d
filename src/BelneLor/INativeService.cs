using System.Collections.Generic;

namespace BelneLor {
	/// <summary>
	/// What the proxy asks of a platform's native service; AbstractNativeService gives the
	/// defaults and each platform overrides what it supports.
	/// </summary>
	public interface INativeService {
		void Initialize();

		bool IsInitialized();

		void LocalPush(LocalPushRequest request);

		void AppReview(string identifier);

		double NetworkSignalStrength();

		string GetCountryCode();

		void GrantRuntimePermissions(List<Constants.Android.Permission> permissions, EventHandler callback);

		List<Constants.Android.Permission> HasPermissions(List<Constants.Android.Permission> permissions);

		bool ShareInfo(string title, string message, string imagePath);

		int CheckNetworkState();
	}
}
