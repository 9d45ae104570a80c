/*
 * Toggles a pause that freezes time-scaled updates by setting Time.timeScale to 0, and shows a
 * view loaded asynchronously from Menu/SimplePauserView. Two input handlers share ProcessInput.
 * The pause handler is enabled once the asset has loaded, and the resume handler is enabled only
 * while paused, so a trigger of key 8 through either one flips the pause.
 */
using System.Runtime.CompilerServices;
using CriWare;
using UniRx;

namespace Fensalix
{
    /// <summary>
    /// 左上一部ポーズ
    /// </summary>
    internal sealed class SimplePauser : HeavisideCreations.MonoBehaviourEx
    {
        private HeavisideCreations.Input.IControllableInputtable m_PauseInputtable;
        private HeavisideCreations.Input.IControllableInputtable m_ResumeInputtable;
        private HeavisideCreations.Asset.IDisposableAsset<UnityEngine.GameObject> m_ViewAsset;
        private bool m_isPausing;
        private UnityEngine.GameObject m_ViewObject;


        private void Awake()
        {
            m_PauseInputtable =
                HeavisideCreations.Input.InputtableFactory.CreateInputtable(29,
                    0, ProcessInput).AddTo(this);
            m_ResumeInputtable =
                HeavisideCreations.Input.InputtableFactory.CreateInputtable(70, 70, ProcessInput).AddTo(this);

            Cysharp.Threading.Tasks.UniTask.Void(async token =>
            {
                var asset = await HeavisideCreations.ServiceLocator
                    .Resolve<HeavisideCreations.Asset.IAssetLoader>()
                    .LoadAssetAsync<UnityEngine.GameObject>("Menu/SimplePauserView", token);

                // If the token was cancelled during the load, the asset is disposed instead of
                // being kept by this component.
                if (token.IsCancellationRequested)
                {
                    asset.Dispose();
                    return;
                }

                m_ViewAsset = asset;
                m_ViewAsset.AddTo(this);

                // Enabled only after m_ViewAsset is set, so a pause started through this handler
                // has an asset to instantiate.
                m_PauseInputtable.IsInputEnabled = true;
            }, CancellationTokenOnDestroy);
        }

        private void SwitchPause()
        {
            if (!m_isPausing)
            {
                //ポーズ開始

                m_ViewObject = Instantiate(m_ViewAsset.Asset);
                UnityEngine.Time.timeScale = 0;
                m_isPausing = true;

                m_ResumeInputtable.IsInputEnabled = true;
            }
            else
            {
                //ポーズ終了

                Destroy(m_ViewObject);
                UnityEngine.Time.timeScale = 1;
                m_isPausing = false;

                // The resume handler is switched off again so that it only listens while paused.
                m_ResumeInputtable.IsInputEnabled = false;
            }
        }

        private bool ProcessInput(HeavisideCreations.Input.IDeviceInput input, double deltaSeconds,
            double mouseDeltaSeconds)
        {
            // Returns true only when key 8 was triggered and the pause was toggled; every other
            // input returns false.
            if (input.IsKeyTriggered(8))
            {
                SwitchPause();
                return true;
            }

            return false;
        }
    }
}
