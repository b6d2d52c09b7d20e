namespace Apex.DOM
{
	/// <summary>
	/// What a Document is to its callers; no member is asked of it yet.
	/// </summary>
	public interface IDocument
	{
	}
}
