/*
 * Serializable base for native replies; JsonUtility fills responseCode, which is compared with the
 * Constants.ResponseCode values.
 */
using System;
using UnityEngine;

namespace BelneLor {
	[Serializable]
	public class ResponseBase {
		public int responseCode;
	}
}
