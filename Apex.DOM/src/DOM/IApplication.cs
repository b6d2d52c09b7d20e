/*
 * Exposes the active Document and the Documents collection to callers.
 */
using Apex.AppSettings;

namespace Apex.DOM
{
	public interface IApplication
	{
		Document ActiveDocument
		{
			get;
		}
		Documents Documents
		{
			get;
		}
	}
}
