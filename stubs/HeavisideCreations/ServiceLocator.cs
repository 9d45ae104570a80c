// Stand-in for the HeavisideCreations framework's service locator (the framework is not available here).
using System;
using System.Collections.Generic;
using HeavisideCreations.MasterData;

namespace HeavisideCreations;

public static class ServiceLocator
{
    private static readonly Dictionary<Type, object> s_Services = new();

    static ServiceLocator() { UnityEngine.Engine.Resetting += s_Services.Clear; }

    /// <summary>Registers the instance for T (the latest registration wins); disposing the handle unregisters it.</summary>
    public static IDisposable Register<T>(T instance)
    {
        s_Services[typeof(T)] = instance;
        return System.Reactive.Disposables.Disposable.Create(() =>
        {
            if (s_Services.TryGetValue(typeof(T), out var current) && ReferenceEquals(current, instance)) s_Services.Remove(typeof(T));
        });
    }

    public static T Resolve<T>() => (T)s_Services[typeof(T)];

    internal static bool TryResolve<T>(out T service)
    {
        var found = s_Services.TryGetValue(typeof(T), out var value);
        service = found ? (T)value : default;
        return found;
    }

    /// <summary>The master table registered by MasterDataOrderedDictionary.InitializeImpl.</summary>
    public static IMasterDataOrderedDictionary<T> ResolveOrderedDictionary<T>() => Resolve<IMasterDataOrderedDictionary<T>>();
}
