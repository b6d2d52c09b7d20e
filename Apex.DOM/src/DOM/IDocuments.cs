/*
 * Declares creating or opening a Document, each from a document name.
 */
namespace Apex.DOM
{
	public interface IDocuments	{
		Document Add(string DocumentName);
		Document Open(string DocumentName);
	}
}
