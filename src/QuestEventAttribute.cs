using System;

/// <summary>
/// Marks a string field that names a game-services event (PluginScript.listEvents).
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class QuestEventAttribute : Attribute {
}
