// Stand-in for the Cysharp.Threading.Tasks.Linq namespace of UniTask (UniTask is not available here).
namespace Cysharp.Threading.Tasks.Linq;

/// <summary>The namespace exists for its importers; no async enumerable is used.</summary>
public static class UniTaskAsyncEnumerable { }
