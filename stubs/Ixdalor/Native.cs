// Stand-in for the native side of the platform SDK's data layer: the plugin object and the
// conversions from native values.
using System;
using System.Runtime.InteropServices;

namespace Ixdalor
{
	public class NDKPlugin
	{
		public static NDKPlugin instance { get; private set; }

		public static void EnsureInstantiated()
		{
			if (instance == null)
			{ instance = new NDKPlugin(); }
		}
	}

	public static class Convert
	{
		/// <summary>
		/// Reads a UTF-8 C string; a null pointer gives null.
		/// </summary>
		public static string toCS_String(IntPtr cString)
		{
			return Marshal.PtrToStringUTF8(cString);
		}

		public static int toCS_Integer(int value)
		{
			return value;
		}

		public static double toCS_Double(double value)
		{
			return value;
		}

		public static bool toCS_Bool(bool value)
		{
			return value;
		}
	}
}
