/*
 * Declares an empty internal class that has only a parameterless constructor.
 */
using UnityEngine;

namespace Assets.Plugins.BelneLor.Scripts.Service {
	class NativeService {
		public NativeService() {
		}
	}
}
