using System;

/// <summary>
/// Marks a string field whose value is to be kept without surrounding blanks.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class trimAttribute : Attribute {
}
