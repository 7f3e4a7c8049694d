/*
 * Wraps a listener so that a reply typed as any ResponseBase subclass reaches it as ResponseBase;
 * a null listener is ignored.
 */
namespace BelneLor {
	public sealed class EventHandler {

		public delegate void OnListener(ResponseBase response);

		public readonly OnListener Callback;

		public EventHandler(OnListener callback) {
			Callback = callback;
		}

		public void Invoke<T>(T response) where T : ResponseBase {
			if (Callback != null) {
				Callback((ResponseBase) response);
			}
		}
	}
}
