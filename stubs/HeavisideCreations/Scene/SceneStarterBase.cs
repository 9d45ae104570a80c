// Stand-in for the HeavisideCreations framework's scene contracts and scene starter (the framework is not available here).
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnitySceneManager = UnityEngine.SceneManagement.SceneManager;

namespace HeavisideCreations.Scene;

public interface ISceneManager
{
    /// <summary>Loads the scene by name; its SceneStarterBase gets args. Completes when the scene has initialized.</summary>
    UniTask ChangeSceneAsync(string sceneName, object args);
}

/// <summary>
/// Starts a scene: in Awake InitializeGame; from the next frame on it loads the AdditiveScene scenes, then
/// OnInitializing(args) (their objects are there), PreloadAsync, InitializeSceneImpl. A scene started directly
/// (not through ISceneManager, or with null args) gets m_DefaultArgs.
/// </summary>
public abstract class SceneStarterBase<T> : MonoBehaviourEx where T : class
{
    [SerializeField] private T m_DefaultArgs;

    public virtual IEnumerable<string> AdditiveScene => Array.Empty<string>();

    protected virtual void InitializeGame() { }
    protected virtual void OnInitializing(T args) { }
    protected virtual UniTask PreloadAsync(CancellationToken cancellationToken, IProgress<float> progress) => UniTask.CompletedTask;
    protected abstract UniTask InitializeSceneImpl(T args, CancellationToken cancellationToken, IProgress<float> progress);

    private void Awake()
    {
        InitializeGame();
        var args = Core.SceneManager.TakeArgs() as T ?? m_DefaultArgs;
        if (args == null && typeof(T).GetConstructor(Type.EmptyTypes) != null) args = (T)Activator.CreateInstance(typeof(T));
        StartSceneAsync(args, CancellationTokenOnDestroy).Forget();
    }

    private async UniTask StartSceneAsync(T args, CancellationToken cancellationToken)
    {
        await UniTask.DelayFrame(1, PlayerLoopTiming.Update, CancellationToken.None);
        var hasAdditiveScene = false;
        foreach (var name in AdditiveScene)
        {
            UnitySceneManager.LoadScene(name, LoadSceneMode.Additive);
            hasAdditiveScene = true;
        }
        // Requested loads happen at the end of the frame.
        if (hasAdditiveScene) await UniTask.DelayFrame(1, PlayerLoopTiming.Update, CancellationToken.None);
        var progress = Cysharp.Threading.Tasks.Progress.Create<float>(_ => { });
        if (cancellationToken.IsCancellationRequested) return;
        OnInitializing(args);
        await PreloadAsync(cancellationToken, progress);
        if (cancellationToken.IsCancellationRequested) return;
        await InitializeSceneImpl(args, cancellationToken, progress);
        Core.SceneManager.NotifySceneStarted();
    }
}
