/*
 * Declares two marker attributes with no members; CTimeAttribute also implements IEditorMark.
 */
using System;

namespace Dravonix {
    public class AlwaysFoldoutAttribute : Attribute {
    }

	public class CTimeAttribute : Attribute, IEditorMark
	{
		public CTimeAttribute()
		{ }
	}
}
