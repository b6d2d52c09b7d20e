/*
 * Marks a member whose replacement is known to be incomplete; the note it carries has no effect.
 */
namespace System
{
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	internal sealed class MonoTODOAttribute : Attribute
	{
		public MonoTODOAttribute()
		{
		}

		public MonoTODOAttribute(string comment)
		{
		}
	}
}
