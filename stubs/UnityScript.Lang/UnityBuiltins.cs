// Stand-in for the UnityScript runtime's builtin parseFloat: an invariant float parse, NaN when it fails.
using System.Globalization;

namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		public static float parseFloat(string value)
		{
			float f;
			return float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : float.NaN;
		}
	}
}
