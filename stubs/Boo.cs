// Stand-in for the Boo runtime library (Boo.Lang.Runtime), which NuGet does not serve: only the
// members that src/ calls, written from those callers.
using System.Globalization;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// Joins the two as text.
		public static string op_Addition(string lhs, object rhs) => lhs + rhs;

		public static object Coerce(object value, Type toType) =>
			value == null || toType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
	}
}
