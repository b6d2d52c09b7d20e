/*
 * Wraps a System.Type to provide reflection queries: a serializable test, interface lookup by
 * name, member lookup filtered by kind, and array rank read from the type name. Each works only
 * from the wrapped type's own metadata queries and collects matches by exact name comparison.
 */
using System.Reflection;
using System.Collections;

namespace Apex.CF.Replacements
{
    public class Type
	{
		private System.Type MyType;

		public Type (System.Type type)
		{
			MyType = type;
		}

		public bool IsSerializable 
		{
			get
			{
				
				bool b = ((MyType.Attributes & TypeAttributes.Serializable) != 0) ||
					MyType.IsEnum ||
					MyType.IsSubclassOf(System.Type.GetType("System.Delegate"));

				// .NET CF bug. ArrayList isn't marked as serializable!
				if (!b && MyType.FullName == "System.Collections.ArrayList")
				{
					b = true;
				}

				return b;
			}
		}

		public System.Type GetInterface(string name)
		{
			System.Type interfaceType = null;

			System.Type[] interfaceTypes = MyType.GetInterfaces();
			// The name is the interface's simple name or its full name, from any assembly, as
			// System.Type.GetInterface takes it.
			for(int i = 0; i < interfaceTypes.Length; i++)
			{
				if (interfaceTypes[i].Name == name || interfaceTypes[i].FullName == name)
				{
					interfaceType = interfaceTypes[i];
					// Setting i past the end stops the scan at the first match.
					i = interfaceTypes.Length;
				}
			}

			return interfaceType;
		}

		public virtual MemberInfo[]  GetMember(string name, MemberTypes type, BindingFlags bindingAttr)
		{
			MemberInfo[] ret;
			ArrayList al = new ArrayList();
			if ((type & MemberTypes.Constructor) != 0)
			{
				ConstructorInfo[] constructorInfoArray = MyType.GetConstructors(bindingAttr);
				foreach (MemberInfo info in constructorInfoArray)
				{
					if (info.Name == name)
						al.Add(info);
				}
			}

			if ((type & MemberTypes.Event) != 0) 
			{
				EventInfo[] eventInfos = MyType.GetEvents(bindingAttr);
				foreach (MemberInfo info in eventInfos)
				{
					if (info.Name == name)
						al.Add(info);
				}
			}

			if ((type & MemberTypes.Field) != 0)
			{
				FieldInfo[] fieldInfos = MyType.GetFields(bindingAttr);
				foreach (MemberInfo info in fieldInfos)
				{
					if (info.Name == name)
						al.Add(info);
				}
			}

			if ((type & MemberTypes.Method) != 0) 
			{
				MethodInfo[] methodInfos = MyType.GetMethods(bindingAttr);
				foreach (MemberInfo info in methodInfos)
				{
					if (info.Name == name)
						al.Add(info);
				}
			}

			if ((type & MemberTypes.Property) != 0)
			{
				// Properties are searched from the type up through its base types and stop at the
				// first type that adds a match, since the loop runs only while n equals the list
				// count; n includes matches of other kinds found above.
				int n = al.Count;
				PropertyInfo[] propertyInfos =null;
				for (System.Type currentType = MyType; n == al.Count && currentType != null; currentType =
						 currentType.BaseType) 
				{
					propertyInfos = currentType.GetProperties(bindingAttr);
					
					foreach (MemberInfo info in propertyInfos)
					{
						if (info.Name == name)
							al.Add(info);
					}
				}
			}

		
			if ((type & MemberTypes.NestedType) != 0)
			{
				System.Type[] nestedTypes = MyType.GetNestedTypes(bindingAttr);
				
				foreach (MemberInfo info in nestedTypes)
				{
					if (info.Name == name)
						al.Add(info);
				}
			}
			
			ret= new MemberInfo[al.Count];
			al.CopyTo(ret);
			return ret;
		}

		public virtual int GetArrayRank ()
		{
			string name = MyType.Name;			
			int pos = name.LastIndexOf ('['); //ignore outer array rank
			string arrayRank = name.Substring (pos);
			arrayRank = arrayRank.Remove (arrayRank.LastIndexOf ('['), 1);
			arrayRank = arrayRank.Remove (arrayRank.LastIndexOf (']'), 1);
			// The rank is one more than the number of commas in the last bracket pair; a name
			// ending "[,,]" leaves ",," once the brackets are removed, giving 3.
			return 1 + arrayRank.Length;
		}
	}
}
