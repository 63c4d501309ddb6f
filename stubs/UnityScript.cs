// Stand-in for the UnityScript runtime library (UnityScript.Lang), which NuGet does not serve:
// only the members that src/ calls, written from those callers.
using System.Collections;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		// A list is walked by index, so that Update can write the element back in its place.
		public static IEnumerator GetEnumerator(object obj) => obj is IList list ? new ListCursor { list = list } : ((IEnumerable)obj).GetEnumerator();

		public static void Update(IEnumerator enumerator, object newValue)
		{
			if (enumerator is ListCursor cursor)
				cursor.list[cursor.index] = newValue;
		}

		class ListCursor : IEnumerator
		{
			internal IList list;
			internal int index = -1;

			public object Current => list[index];

			public bool MoveNext() => ++index < list.Count;

			public void Reset() => index = -1;
		}
	}

	public static class UnityBuiltins
	{
		public static int parseInt(float value) => (int)value;
	}
}
