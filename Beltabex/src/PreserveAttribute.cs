/*
 * Declares an empty, parameterless attribute, applied as [Preserve] on LinkerPreserve.
 */
using System;

namespace Beltabex
{

	public class PreserveAttribute : System.Attribute
	{
		public PreserveAttribute ()
		{
		}
	}

}
