/*
 * Declares Windows CE registry calls into coredll.dll and a DWORD reader built on them, along with
 * helpers that move text between managed strings, null-terminated char arrays and unmanaged
 * memory. StringHelper does the array conversions used by StringPtr.SetBufferLength and by the
 * fixed-width String16Chars, String8Chars, String4Chars and String2Chars structs. StringPtr holds
 * one block of unmanaged memory at a time. Its constructor, AsString setter and SetBufferLength
 * each allocate a new block, and the setter and SetBufferLength free the previous block through
 * Dispose. The fixed-width structs keep their text in value fields and pass char arrays to and
 * from AsChars.
 */
using System;
using System.Runtime.InteropServices;
using Marshal = Apex.CF.Replacements.Runtime.InteropServices.Marshal;

namespace Apex.CF.Win32API
{
#region RegistryAPI

	/// <summary>
	/// The public Registry API
	/// </summary>
	public class RegistryAPI
	{
		/// <summary>
		/// These are the static handles available for the Registry
		/// </summary>
		public enum HKeyRoots : uint
		{
			/// <summary>
			/// These predefined root keys can be passed to the second RegOpenKeyEx overload in
			/// place of an already opened key handle.
			/// </summary>
			HKEY_CLASSES_ROOT = 0x80000000,
			HKEY_CURRENT_USER = 0x80000001,
			HKEY_LOCAL_MACHINE = 0x80000002,
			HKEY_USERS = 0x80000003
		}

		/// <summary>
		/// These are the Valid Data Types for the Registry
		/// </summary>
		public enum RegValueTypes
		{
			REG_NONE                        = 0,
			REG_SZ                          = 1,
		    REG_EXPAND_SZ                   = 2,
		    REG_BINARY                      = 3,
		    REG_DWORD                       = 4,
		    /// <summary>
		    /// Shares the value 4 with REG_DWORD, so comparing against either name matches the same
		    /// type.
		    /// </summary>
		    REG_DWORD_LITTLE_ENDIAN         = 4,
		    REG_DWORD_BIG_ENDIAN            = 5,
		    REG_LINK                        = 6,
		    REG_MULTI_SZ                    = 7,
		    REG_RESOURCE_LIST               = 8,
		    REG_FULL_RESOURCE_DESCRIPTOR    = 9,
		    REG_RESOURCE_REQUIREMENTS_LIST  = 10,
			REG_QWORD                       = 11,
			/// <summary>
			/// Shares the value 11 with REG_QWORD, so the two names are interchangeable in
			/// comparisons.
			/// </summary>
			REG_QWORD_LITTLE_ENDIAN         = 11,
			REG_MUI_SZ                      = 21
		}

		/// <summary>
		/// Returns a Win32 error code, with 0 meaning success; a key opened here stays open until
		/// it is passed to RegCloseKey.
		/// </summary>
		[DllImport("coredll.dll", EntryPoint="RegOpenKeyExW", CharSet=CharSet.Unicode)]
		public extern static int RegOpenKeyEx(IntPtr hKey, 
			[MarshalAs(UnmanagedType.LPWStr)] string lpSubKey, 
			uint ulOptions, uint samDesired,
			out IntPtr phkResult); 

		[DllImport("coredll.dll", EntryPoint="RegOpenKeyExW", CharSet=CharSet.Unicode)]
		public extern static int RegOpenKeyEx(
			RegistryAPI.HKeyRoots hKey, 
			[MarshalAs(UnmanagedType.LPWStr)] string lpSubKey, 
			uint ulOptions, uint samDesired,
			out IntPtr phkResult); 

		[DllImport("coredll.dll", EntryPoint="RegCloseKey", CharSet=CharSet.Unicode)]
		public extern static int RegCloseKey(IntPtr hKey);

		/// <summary>
		/// The overloads differ only in how type, data and size are passed; the IntPtr forms let a
		/// caller pass IntPtr.Zero for an output it does not need, such as a null data pointer with
		/// ref lpcbData to ask only for the size.
		/// </summary>
		[DllImport("coredll.dll", EntryPoint="RegQueryValueExW", CharSet=CharSet.Unicode)]
		public extern static int RegQueryValueEx(
			IntPtr hKey,
			[MarshalAs(UnmanagedType.LPWStr)] string lpValueName,
			IntPtr lpReserved,
			out RegValueTypes lpType,
			IntPtr lpData,
			ref uint lpcbData);

		[DllImport("coredll.dll", EntryPoint="RegQueryValueExW", CharSet=CharSet.Unicode)]
		public extern static int RegQueryValueEx(
			IntPtr hKey,
			[MarshalAs(UnmanagedType.LPWStr)] string lpValueName,
			IntPtr lpReserved,
			out RegValueTypes lpType,
			IntPtr lpData,
			IntPtr lpcbData);

		[DllImport("coredll.dll", EntryPoint="RegQueryValueExW", CharSet=CharSet.Unicode)]
		public extern static int RegQueryValueEx(
			IntPtr hKey,
			[MarshalAs(UnmanagedType.LPWStr)] string lpValueName,
			IntPtr lpReserved,
			IntPtr lpType,
			IntPtr lpData,
			ref uint lpcbData);

		[DllImport("coredll.dll", EntryPoint="RegQueryValueExW", CharSet=CharSet.Unicode)]
		public extern static int RegQueryValueEx(
			IntPtr hKey,
			[MarshalAs(UnmanagedType.LPWStr)] string lpValueName,
			IntPtr lpReserved,
			IntPtr lpType,
			IntPtr lpData,
			IntPtr lpcbData);

		/// <summary>
		/// Writes the value straight into a uint, so lpcbData must describe 4 bytes; RegQueryDWORD
		/// calls this overload.
		/// </summary>
		[DllImport("coredll.dll", EntryPoint="RegQueryValueExW", CharSet=CharSet.Unicode)]
		public extern static int RegQueryValueEx(
			IntPtr hKey,
			[MarshalAs(UnmanagedType.LPWStr)] string lpValueName,
			IntPtr lpReserved,
			out RegValueTypes lpType,
			ref uint lpData,
			ref uint lpcbData);

		/// <summary>
		/// Reads a REG_DWORD value; any other type of value gives ERROR_INVALID_DATA (13).
		/// </summary>
		public static int RegQueryDWORD(IntPtr hKey, string lpValueName, IntPtr lpReserved, ref uint lpData)
		{
			RegValueTypes type;
			// Four bytes is the size of lpData; a stored value larger than that makes the call
			// return an error instead of writing past it.
			uint cbData = 4;
			int ret = RegQueryValueEx(hKey, lpValueName, lpReserved, out type, ref lpData, ref cbData);
			// A successful read of, say, a REG_SZ value still yields 13 here, so 0 is returned
			// only for a DWORD; failure codes from the call pass through unchanged.
			if ((ret == 0) && (type != RegValueTypes.REG_DWORD))
				return 13;
			return ret;
		}
	}

#endregion

#region String Helper Functions

	public class StringHelper
	{
		/// <summary>
		/// Returns an array one longer than the string with '\0' last: "ab" gives {'a','b','\0'}
		/// and "" gives {'\0'}. A null argument throws on Length.
		/// </summary>
		public static char[] StringToNullTerminatedCharacterArray(string convertString)
		{	int length = convertString.Length;
			char[] stringArray = new char[length+1];
			
			stringArray[length] = '\0';
			convertString.CopyTo(0, stringArray, 0, length);
			return stringArray;
		}
		
		/// <summary>
		/// Stops at the first '\0' or at the end of the array, so {'a','b','\0','c'} gives "ab" and
		/// an array with no null gives all its characters; an empty array, or one starting with
		/// '\0', gives "".
		/// </summary>
		public static string NullTerminatedCharacterArrayToString(char[] convertArray)
		{
			int length=0;
			// Search for a null in the char array
			while ( (convertArray.Length > length) && (convertArray[length] != '\0'))
				length++;

			if (length > 0)
			{
				char[] buffer = new char[length];
				for (int i=0;i < buffer.Length;i++)
					buffer[i] = convertArray[i];
				return new string(buffer);
			}
			else
				return "";
		}

	}

#endregion


#region StringPtr

	/// <summary>
	/// Summary description for StringPtr.
	/// </summary>
	public struct StringPtr : IDisposable
	{
#region Members

		/// <summary>
		/// Copies of this struct hold the same pointer, so disposing one copy frees the memory for
		/// all of them.
		/// </summary>
		private IntPtr	m_String;

#endregion

#region Constructor

		public StringPtr(string n_String)
		{	m_String = Marshal.StringToHGlobalUni(n_String);
		}
#endregion

#region Methods

		/// <summary>
		/// Replaces the buffer with one of Size two-byte characters that keeps as much of the
		/// current string as fits. With "hello" and Size 3, val is {h,e,l,l,o,\0}, copyLen is 3 and
		/// val[2] becomes '\0', so the buffer holds "he". With Size 10, all six characters are
		/// copied and the remaining four are not written.
		/// </summary>
		public void SetBufferLength(int Size)
		{	IntPtr mString = Marshal.AllocHGlobal(Size*2);
			if (AsString != null)
			{	char[] val = StringHelper.StringToNullTerminatedCharacterArray(AsString);
				// With Size 0 nothing is copied, which also keeps val[copyLen-1] from indexing -1.
				if (Size > 0)
				{	int copyLen = (Size > val.Length)?val.Length:Size;

					// A buffer shorter than the string ends with a null in its last character
					val[copyLen-1] = '\0';
					Marshal.Copy(val, 0, mString, copyLen);
				}
			}
			// The old block is freed only after its text has been copied; swapping these steps
			// would read freed memory.
			Dispose();
			m_String = mString;
		}

#endregion

#region Accessors

		/// <summary>
		/// Gives the raw pointer for native calls; the memory stays owned by this struct and the
		/// pointer changes after SetBufferLength or the AsString setter.
		/// </summary>
		public IntPtr AsIntPtr
		{	get { return m_String; }
		}

		public string AsString
		{	get	{ return Marshal.PtrToStringUni(m_String); }
			// Frees the current block before allocating the new one, so a pointer taken earlier
			// from AsIntPtr is no longer valid.
			set	{ Dispose(); m_String = Marshal.StringToHGlobalUni(value); }
		}
#endregion

#region ToString

		public override string ToString() { return AsString; }
#endregion

#region Implicit Operators

		public static implicit operator string(StringPtr n_String)
		{	return n_String.AsString; }

		/// <summary>
		/// Each conversion allocates a new unmanaged block that the receiver must Dispose.
		/// </summary>
		public static implicit operator StringPtr(string n_String)
		{	return new StringPtr(n_String); }


#endregion
#region Dispose

		public void Dispose()
		{	Marshal.FreeHGlobal(m_String);
		}

#endregion
	}

#endregion

/// <summary>
/// Summary description for String16Chars.
/// </summary>
public partial struct String16Chars
{
#region Members

	/// <summary>
	/// 32 bytes in total, the size of 16 two-byte characters.
	/// </summary>
	private UInt64 sz1,sz2,sz3,sz4;
	
#endregion
#region Constructor
	public String16Chars(string n_String)
	{
		// C# requires every field of a struct to be assigned before the constructor uses a member
		// such as AsString.
		sz1 = sz2 = sz3 = sz4 = 0;
		AsString = n_String;
	}
#endregion
#region Accessors
	public string AsString
	{	get
		{	return StringHelper.NullTerminatedCharacterArrayToString(this.AsChars);
		}
		set
		{	char[] temp = value.ToCharArray();
			// Short strings get a '\0' after them, so "abc" becomes {'a','b','c','\0'}; strings of
			// 16 or more characters go to AsChars with no terminator added. A null value throws on
			// ToCharArray.
			if (temp.Length < 16)
			{
				char[] temp2 = new char[temp.Length+1];
				temp.CopyTo(temp2,0);
				temp2[temp.Length] = '\0';
				this.AsChars = temp2;
			}
			else this.AsChars = temp;
		}
	}

#endregion
#region ToString
	public override string ToString()
	{	return AsString;
	}
#endregion
#region Implicit Operators
	public static implicit operator string(String16Chars n_String)
	{	return n_String.AsString;
	}
	public static implicit operator String16Chars(string n_String)
	{	return new String16Chars(n_String);
	}
#endregion
}

/// <summary>
/// Summary description for String8Chars.
/// </summary>
public partial struct String8Chars
{
	#region Members

	/// <summary>
	/// 16 bytes in total, the size of 8 two-byte characters; the accessors follow String16Chars
	/// with 8 as the limit.
	/// </summary>
	private UInt64 sz1,sz2;
	
	#endregion
	#region Constructor
	public String8Chars(string n_String)
	{
		sz1 = sz2 = 0;
		AsString = n_String;
	}
#endregion
#region Accessors
	public string AsString
	{	get
		{	return StringHelper.NullTerminatedCharacterArrayToString(this.AsChars);
		}
		set
		{	char[] temp = value.ToCharArray();
			if (temp.Length < 8)
			{
				char[] temp2 = new char[temp.Length+1];
				temp.CopyTo(temp2,0);
				temp2[temp.Length] = '\0';
				this.AsChars = temp2;
			}
			else this.AsChars = temp;
		}
	}

#endregion
#region ToString
	public override string ToString()
	{	return AsString;
	}
#endregion
#region Implicit Operators
	public static implicit operator string(String8Chars n_String)
	{	return n_String.AsString;
	}
	public static implicit operator String8Chars(string n_String)
	{	return new String8Chars(n_String);
	}
#endregion
}

/// <summary>
/// Summary description for String4Chars.
/// </summary>
public partial struct String4Chars
{
	#region Members

	/// <summary>
	/// 8 bytes, the size of 4 two-byte characters; the setter adds a terminator only below 4
	/// characters.
	/// </summary>
	private UInt64 sz1;
	
	#endregion
	#region Constructor
	public String4Chars(string n_String)
	{
		sz1 = 0;
		AsString = n_String;
	}
#endregion
#region Accessors
	public string AsString
	{	get
		{	return StringHelper.NullTerminatedCharacterArrayToString(this.AsChars);
		}
		set
		{	char[] temp = value.ToCharArray();
			if (temp.Length < 4)
			{
				char[] temp2 = new char[temp.Length+1];
				temp.CopyTo(temp2,0);
				temp2[temp.Length] = '\0';
				this.AsChars = temp2;
			}
			else this.AsChars = temp;
		}
	}

#endregion
#region ToString
	public override string ToString()
	{	return AsString;
	}
#endregion
#region Implicit Operators
	public static implicit operator string(String4Chars n_String)
	{	return n_String.AsString;
	}
	public static implicit operator String4Chars(string n_String)
	{	return new String4Chars(n_String);
	}
#endregion
}

/// <summary>
/// Summary description for String2Chars.
/// </summary>
public partial struct String2Chars
{
	#region Members

	/// <summary>
	/// A 32-bit field holds 4 bytes, or 2 two-byte characters, so only a single character gets a
	/// terminator: "a" becomes {'a','\0'} while "ab" goes in unterminated.
	/// </summary>
	private UInt32 sz1;
	
	#endregion
	#region Constructor
	public String2Chars(string n_String)
	{
		sz1 = 0;
		AsString = n_String;
	}
#endregion
#region Accessors
	public string AsString
	{	get
		{	return StringHelper.NullTerminatedCharacterArrayToString(this.AsChars);
		}
		set
		{	char[] temp = value.ToCharArray();
			if (temp.Length < 2)
			{
				char[] temp2 = new char[temp.Length+1];
				temp.CopyTo(temp2,0);
				temp2[temp.Length] = '\0';
				this.AsChars = temp2;
			}
			else this.AsChars = temp;

		}
	}

#endregion
#region ToString
	public override string ToString()
	{	return AsString;
	}
#endregion
#region Implicit Operators
	public static implicit operator string(String2Chars n_String)
	{	return n_String.AsString;
	}
	public static implicit operator String2Chars(string n_String)
	{	return new String2Chars(n_String);
	}
#endregion
}

}
