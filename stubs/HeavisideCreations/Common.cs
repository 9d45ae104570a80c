// Stand-in for the HeavisideCreations framework's shared enums and attributes (the framework is not available here).
using System;

namespace HeavisideCreations;

public enum WindowMode { Fullscreen, Onwindow, ExclusiveFullscreen }

/// <summary>Ja and En are the rows of the language menu.</summary>
public enum LanguageCode { Unknown = -1, Ja = 0, En = 1 }

/// <summary>Marks a serialized field that the editor fills from the object hierarchy.</summary>
[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeInHierarchyAttribute : Attribute { }
