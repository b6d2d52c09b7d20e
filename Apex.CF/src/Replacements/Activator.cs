/*
 * Creates an instance of a type through the constructor that best matches the arguments.
 */
namespace Apex.CF.Replacements
{
	public sealed class Activator
	{
		private Activator()
		{
		}

		public static object CreateInstance(System.Type type, object[] args)
		{
			return System.Activator.CreateInstance(type, args);
		}
	}
}
