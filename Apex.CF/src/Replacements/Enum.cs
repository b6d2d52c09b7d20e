/*
 * Looks up enum members by name through reflection and lists their names from the type's fields.
 */
using System;
using System.Reflection;


namespace Apex.CF.Replacements
{
    public class Enum
	{
		public static object Parse(System.Type enumType , string value)
		{
			return Enum.Parse(enumType,value,false);
		}

		public static object Parse(System.Type enumType , string value, bool ignoreCase)
		{
			if(enumType.IsEnum)
			{
				FieldInfo info=null;
				// A miss in either lookup, or a type that is not an enum, ends in the same
				// ArgumentException.
				if(ignoreCase)
				{
					info = enumType.GetField(value , BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Static) ;
				}
				else
				{
					info = enumType.GetField(value) ;
				}
				if(info!=null)
				{
					return(info.GetValue(null));
				}
			}
			throw new ArgumentException("String not found in enumeration.");
		}

		public static string[] GetNames(System.Type enumType)
		{
			if(enumType == null)
			{
				throw new ArgumentNullException("enumType cannot be null.");
			}
			if(!enumType.IsEnum)
			{
				throw new ArgumentException("enumType is not an Enum type.");
			}
			FieldInfo[] info = enumType.GetFields();
			// Besides its static members, an enum carries one public instance field holding the
			// value; the first field returned is skipped, so the result is one shorter than the
			// array GetFields returns.
			string[] sNames = new string[info.Length-1];
			for(int iCount=0;iCount<info.Length-1;iCount++)
			{
				sNames[iCount] = info[iCount+1].Name;
			}
			return sNames;
		}
	}
}
