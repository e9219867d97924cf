// Stand-in for the Boo scripting runtime's helper that the converted scripts call: string join.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string a, string b) { return a + b; }
	}
}
