// Stand-in for the HeavisideCreations framework's scene manager component (the framework is not available here).
using Cysharp.Threading.Tasks;
using HeavisideCreations.Scene;
using UniRx;
using UnitySceneManager = UnityEngine.SceneManagement.SceneManager;

namespace HeavisideCreations.Core;

/// <summary>Registers ISceneManager; changing scene shows the LoadingView until the next scene's starter has initialized.</summary>
public sealed class SceneManager : MonoBehaviourEx, ISceneManager
{
    private static object s_Args;
    private static bool s_isChanging, s_isStarted;

    static SceneManager()
    {
        UnityEngine.Engine.Resetting += () =>
        {
            TakeArgs();
            s_isChanging = false;
        };
    }

    private void Awake() => ServiceLocator.Register<ISceneManager>(this).AddTo(this);

    /// <summary>A change requested while another is running is ignored.</summary>
    public async UniTask ChangeSceneAsync(string sceneName, object args)
    {
        if (s_isChanging) return;
        s_isChanging = true;
        s_Args = args;
        s_isStarted = false;
        LoadingView.SetShown(true);
        try
        {
            UnitySceneManager.LoadScene(sceneName);
            await UniTask.DelayFrame(1, PlayerLoopTiming.Update, System.Threading.CancellationToken.None);
            // A scene that failed to load leaves the loading view hidden again.
            while (!s_isStarted && s_isChanging && UnitySceneManager.GetActiveScene().name == sceneName)
                await UniTask.DelayFrame(1, PlayerLoopTiming.Update, System.Threading.CancellationToken.None);
        }
        finally
        {
            TakeArgs();
            s_isChanging = false;
            LoadingView.SetShown(false);
        }
    }

    /// <summary>The args handed to the scene being loaded (null when it was started directly).</summary>
    internal static object TakeArgs()
    {
        var args = s_Args;
        s_Args = null;
        return args;
    }

    internal static void NotifySceneStarted() => s_isStarted = true;
}
