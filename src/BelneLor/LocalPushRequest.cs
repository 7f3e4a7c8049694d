/*
 * Carries the title, message and id of a local notification to the platform service.
 */
namespace BelneLor {
	public sealed class LocalPushRequest {
		public string title;
		public string message;
		public int notificationId;
	}
}
