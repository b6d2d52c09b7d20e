/*
 * Hidden from COM; exposes an object's parent as an untyped, read-only reference.
 */
using System;
using System.Runtime.InteropServices;

namespace Apex.DOM
{
	[ComVisible(false)]
	interface IChild
	{
		Object Parent
		{
			get;
		}
	}
}
