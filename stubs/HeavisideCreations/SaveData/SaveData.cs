// Stand-in for the HeavisideCreations framework's save data contracts (the framework is not available here).
using System;
using System.Collections.Generic;

namespace HeavisideCreations.SaveData;

/// <summary>One Visit serves both saving and loading; the visit order and keys are the file layout.</summary>
public interface IVisitable
{
    void Visit(ISaveDataVisitor visitor);
}

/// <summary>
/// version: the data version since which the value exists. On load a value whose key is missing gets
/// defaultValue (a missing dictionary or list is left as it is).
/// </summary>
public interface ISaveDataVisitor
{
    void VisitInt(ref int value, int version, uint key, int defaultValue);
    void VisitBool(ref bool value, int version, uint key, bool defaultValue);
    void VisitFloat(ref float value, int version, uint key, float defaultValue);
    void VisitTimeSpan(ref TimeSpan value, int version, ulong key, TimeSpan defaultValue);
    void VisitDateTime(ref DateTime value, int version, ulong key, DateTime defaultValue);
    void VisitIntIntDictionary(ref Dictionary<int, int> value, int version, uint keysKey, uint valuesKey);
    void VisitList<T>(List<T> list, int version, uint key) where T : IVisitable, new();
}
