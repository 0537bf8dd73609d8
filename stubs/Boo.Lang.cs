// Stand-in for the Boo runtime, of which FPSCounter calls only the string join.
namespace Boo.Lang.Runtime {
	public static class RuntimeServices {
		public static string op_Addition(string lhs, string rhs) {
			return lhs + rhs;
		}
	}
}
