using System;

/// <summary>
/// Editor marker: the field's name is bound by serialized scene data and must not be renamed.
/// Nothing reads it at run time.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class PreventRenameAttribute : Attribute {
}
