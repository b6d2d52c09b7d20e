/*
 * Supplies conversion entry points with the provider argument filled in. ChangeType passes the
 * current culture's number format, and the ToByte, ToInt16 and ToSByte overloads pass null.
 * ToBase64String encodes the whole range, padding the final group.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace Apex.CF.Replacements
{
    public class Convert
	{
		public static object ChangeType(object value, System.Type conversionType)
		{
			CultureInfo currentCulture=CultureInfo.CurrentCulture;
			NumberFormatInfo numberFormat = currentCulture.NumberFormat;
			return System.Convert.ChangeType(value,conversionType,numberFormat);
		}

		public static object ChangeType(object value, TypeCode typeCode)
		{
			CultureInfo currentCulture=CultureInfo.CurrentCulture;
			NumberFormatInfo numberFormat = currentCulture.NumberFormat;
			return System.Convert.ChangeType(value,typeCode,numberFormat);
		}

		public static byte ToByte(object value)
		{
			return System.Convert.ToByte(value,null);
		}

		public static short ToInt16(object value)
		{
			return System.Convert.ToInt16(value,null);
		}

		[CLSCompliant(false)]
		public static sbyte ToSByte(object value)
		{
			return System.Convert.ToSByte(value,null);
		}

		public static string ToBase64String(byte[] inArray)
		{
			if (inArray == null) {
				throw new ArgumentNullException();
			}
			return ToBase64String (inArray, 0, inArray.Length);
		}

		public static string ToBase64String(byte[] inArray, int offset, int length)
		{
			if (inArray == null) {
				throw new ArgumentNullException();
			}
			// For example, offset 2 with length 3 on a 4-byte array fails, because 5 exceeds 4.
			if (offset < 0 || length < 0 || offset + length > inArray.Length) {
				throw new ArgumentOutOfRangeException();              
			}

			// 3 input bytes become 4 ASCII characters and 4 bytes become 8; Mono's
			// ToBase64Transform takes one 3-byte group per final block, so the framework encodes.
			return System.Convert.ToBase64String (inArray, offset, length);
		}
	}
}
