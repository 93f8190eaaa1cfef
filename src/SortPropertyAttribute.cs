using System;

/// <summary>
/// Editor marker: the sort order of a screen class in the editor's lists. Nothing reads it at run time.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class SortPropertyAttribute : Attribute {
    public readonly int Order;
    public SortPropertyAttribute(int order) {
        this.Order = order;
    }
}
