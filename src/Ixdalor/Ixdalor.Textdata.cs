using UnityEngine;
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

#region Public Interfaces
namespace Ixdalor
{    
	/* Begin Initial Texdata Class */
	public class Textdata
	{
		/// <summary>
		/// Ensures that the native plugin is initialized.
		/// </summary>
		static Textdata()
		{
			// The static constructor runs before first use of this type, so the native plugin is
			// instantiated before any member can reach it.
			NDKPlugin.EnsureInstantiated();
		}
	}
	/* End Initial Texdata Class */
	
	/* Begin Initial TextdataEntry Class */
	public class TextdataEntry
	{
		/// <summary>
		/// Ensures that the native plugin is initialized.
		/// </summary>
		static TextdataEntry()
		{
			// Same guarantee as Textdata: the plugin exists before this type is first used.
			NDKPlugin.EnsureInstantiated();
		}
	}
	/* End Initial TextdataEntry Class */
	
}
#endregion
#region Internal Class

namespace Ixdalor
{
	/* Begin MonoPInvokeCallbackAttribute Class */
	public class MonoPInvokeCallbackAttribute : System.Attribute 
	{
	    /// <summary>
	    /// Holds the delegate type of the callback that native code will invoke.
	    /// </summary>
	    private	System.Type type;
		/// <summary>
		/// MonoPInvokeCallbackAttribute Constructor.
		/// </summary>
		/// <param name="t">Type.</param>
		public MonoPInvokeCallbackAttribute(Type t) 
		{
			type = t; 
		}
	}
	/* End MonoPInvokeCallbackAttribute Class */

	/* Begin IxdalorLogger Class */
	public class IxdalorLogger : MonoBehaviour
	{
		public static bool LoggingEnabled = true;
		/// <summary>
		/// When LoggingEnabled is false, both exceptionLog and log return without output.
		/// </summary>
		public static void exceptionLog(object obj)
		{
			if (!LoggingEnabled){
				return;
			}

			print ("MBUnityLogger[GameException]: " + obj);
		}

		public static void log(object obj)
		{
			if (!LoggingEnabled){
				return;
			}

			print ("MBUnityLogger[Log]: " + obj);
		}
	}
	/* End IxdalorLogger Class */
}
#endregion
#region Internal Class

namespace Ixdalor
{
	/* Begin String_Array Structure */
	public struct String_Array
	{
    	/// <summary>
    	/// PtrToStructure maps fields in declaration order, so these two header fields must stay
    	/// first and keep their types, or length and elements are read from the wrong offsets.
    	/// </summary>
    	private uint __CAPI_REFCOUNT;
    	private IntPtr __CAPI_NATIVEREF;
		
		public Int32 length;
		public IntPtr elements;
		
		public static List<string> Factory(IntPtr cobj){
			return ((String_Array)Marshal.PtrToStructure(cobj, typeof(String_Array))).toList();
		}
		
		public static string StringFactory(IntPtr cobj){
			CString cstring = (CString)Marshal.PtrToStructure(cobj, typeof(CString));
			// thisObj is set to the native address before conversion, because PtrToStructure fills
			// only the struct fields.
			cstring.thisObj = cobj;
			return StringFactory(cstring);
		}
		
		private static string StringFactory(CString cobj){			
			return Convert.toCS_String(cobj.c_str);			
		}
		
		private List<string> toList(){
		
			// A non-positive length or a null buffer gives an empty list, never null.
			if(this.length <= 0 || this.elements == IntPtr.Zero){
				return new List<string>();
			}
		
			List<string> returnList = new List<string>(this.length);

			// Each element is a native pointer, 4 bytes on a 32-bit device and 8 on a 64-bit one.
			int pointerSize = IntPtr.Size;
			
		    for (int i = 0; i < this.length; i++) 
		    {
				int readPointerOffset = i * pointerSize;
				IntPtr pointer = Marshal.ReadIntPtr(elements, readPointerOffset);
				string myString = StringFactory(pointer);
				// Strings that convert to null are skipped, so the list can be shorter than
				// length.
				if(myString != null)
				{
					returnList.Add(myString);
				}
		    }
			return returnList;
		}
	}
	/* End String_Array Structure */
	
	/* Begin Integer_Array Structure */
	public struct Integer_Array
	{
		/// <summary>
		/// Header fields must keep this order to match the native layout.
		/// </summary>
		private uint __CAPI_REFCOUNT;
    	private IntPtr __CAPI_NATIVEREF;
		
		public Int32 length;
		public IntPtr elements;

		public static List<int> Factory(IntPtr cobj)
		{
			return ((Integer_Array)Marshal.PtrToStructure(cobj, typeof(Integer_Array))).toList();
		}
		
		private List<int> toList(){
		
			// A non-positive length or a null buffer gives an empty list.
			if(this.length <= 0 || this.elements == IntPtr.Zero ){
				return new List<int>();
			}
		
			List<int> returnList = new List<int>(this.length);

			int intSize = 4;
						
		    for (int i = 0; i < this.length; i++) 
		    {				
				// calculate the read offset based on current index times the size of the object type (int)
				int readIntOffset = i * intSize;

				int myInt = Marshal.ReadInt32(elements, readIntOffset);

				returnList.Add(Convert.toCS_Integer(myInt));
		    }
			return returnList;
		}
	}
	/* End Integer_Array Structure */


	/* Begin Double_Array Structure */
	public struct Double_Array
	{
		/// <summary>
		/// Header fields must keep this order to match the native layout.
		/// </summary>
		private uint __CAPI_REFCOUNT;
    	private IntPtr __CAPI_NATIVEREF;
		
		public Int32 length;
		public IntPtr elements;
		
		public static List<double> Factory(IntPtr cobj)
		{
			return ((Double_Array)Marshal.PtrToStructure(cobj, typeof(Double_Array))).toList();
		}
		
		private List<double> toList(){
		
			if(this.length <= 0 || this.elements == IntPtr.Zero ){
				return new List<double>();
			}
		
			List<double> returnList = new List<double>(this.length);

			// Elements are 8 bytes apart, so index 2 is read at offset 16. The raw Int64 bits are
			// reinterpreted as a double rather than converted numerically.
			int doubleSize = 8;
			
		    for (int i = 0; i < this.length; i++) 
		    {				
				// calculate the read offset based on current index times the size of the object type (double)
				int readDoubleOffset = i * doubleSize;

				// create a byte array of the double value stored at the read offset, and convert it to a double
				double myDouble = System.BitConverter.ToDouble(System.BitConverter.GetBytes(System.Runtime.InteropServices.Marshal.ReadInt64(elements, readDoubleOffset)), 0);

				returnList.Add(Convert.toCS_Double(myDouble));
		    }
			return returnList;
		}
	}
	/* End Double_Array Structure */
	

	/* Begin Bool_Array Structure */
	public struct Bool_Array
	{
		/// <summary>
		/// Header fields must keep this order to match the native layout.
		/// </summary>
		private uint __CAPI_REFCOUNT;
    	private IntPtr __CAPI_NATIVEREF;
		
		public Int32 length;
		public IntPtr elements;
		
		public static List<bool> Factory(IntPtr cobj)
		{
			return ((Bool_Array)Marshal.PtrToStructure(cobj, typeof(Bool_Array))).toList();
		}
		
		private List<bool> toList(){
		
			if(this.length <= 0 || this.elements == IntPtr.Zero ){
				return new List<bool>();
			}
		
			List<bool> returnList = new List<bool>(this.length);

			// One byte per element. The byte is widened to a short and its first serialized byte
			// is tested, so on little-endian any nonzero byte gives true.
			int boolSize = 1;
						
		    for (int i = 0; i < this.length; i++) 
		    {				
				// calculate the read offset based on current index times the size of the object type (bool)
				int readBoolOffset = i * boolSize;

				// create a byte array of the bool value stored at the read offset, and convert it to a bool
				bool myBool = System.BitConverter.ToBoolean(System.BitConverter.GetBytes((short)System.Runtime.InteropServices.Marshal.ReadByte(elements, readBoolOffset)), 0);

				returnList.Add(Convert.toCS_Bool(myBool));
		    }
			return returnList;
		}
	}
	/* End Bool_Array Structure */
}



#endregion
