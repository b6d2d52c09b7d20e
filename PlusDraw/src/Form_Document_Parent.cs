namespace PlusDraw
{
	/// <summary>
	/// Summary description for Form_Document_Parent.
	/// </summary>
	public interface Form_Document_Parent
	{
		void Close();
		void NewDocument();
	}
}
