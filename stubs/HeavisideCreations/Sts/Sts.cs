// Stand-in for the HeavisideCreations framework's view-model contracts (the framework is not available here).
using System.Collections.Generic;

namespace HeavisideCreations.Sts;

public interface IViewModel
{
    /// <summary>Values for a sink; a value may be an IObservable the sink subscribes to.</summary>
    IReadOnlyDictionary<string, object> ExposeArgs();
}

public interface ISink
{
    void ReceiveArgs(IReadOnlyDictionary<string, object> args);
}
