namespace Apex.CF.Replacements.Text
{
	/// <summary>
	/// Replacements for System.Text members the Compact Framework lacked. Callers import the
	/// namespace (DocumentList); it holds no replacement at present, and this documentation class
	/// keeps it present in the assembly so that the import resolves.
	/// </summary>
	internal sealed class NamespaceDoc
	{
	}
}
