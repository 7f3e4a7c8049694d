/*
 * Serializable payload whose three public fields JsonUtility writes as the JSON that ShareInfo
 * sends on both platforms.
 */
using System;

namespace BelneLor {
	[Serializable]
	public class ShareData {
		public string title;
		public string message;
		public string imagePath;

		public ShareData(string title, string message, string imagePath) {
			this.title = title;
			this.message = message;
			this.imagePath = imagePath;
		}
	}
}
