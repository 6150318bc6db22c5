// Stand-in for the UnityScript and Boo runtime types that the scripts use (Boo.Lang is not served
// by NuGet, and UnityScript ships only with Unity).
namespace UnityScript.Lang
{
	public class Array : System.Collections.ArrayList
	{
		public Array(params object[] items) : base(items) { }
		public int length { get { return Count; } }
		public void push(object value) { Add(value); }
		public static implicit operator Array(object[] items) { return new Array(items); }
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static bool ToBool(object value) { return value is bool ? (bool)value : value != null; }
	}
}
