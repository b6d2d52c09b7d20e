/*
 * Handler signature for events that carry a NameEventArgs argument.
 */
namespace Apex.DOM
{
	public delegate void NameEventHandler(object sender, NameEventArgs e);
}
