/*
 * Uses the base defaults unchanged, so editor runs call no native code.
 */
namespace BelneLor {
	public sealed class NativeService_Editor : AbstractNativeService {
	}
}
