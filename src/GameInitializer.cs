/*
 * Sets up process-wide systems once. Initialize creates a persistent GameSystem object and adds
 * this component, Steam, and the input, asset cache and scene components. It then spawns the
 * dialog, loading and shutter objects from Resources. The s_Instance check turns later calls into
 * no-ops, and Awake keeps only the first instance across scene loads.
 */
using System;
using System.Runtime.CompilerServices;
using CriWare;
using HeavisideCreations.Core;

namespace Fensalix
{
    /// <summary>
    /// 初期化、終了処理を行うシステム
    /// </summary>
    public class GameInitializer : UnityEngine.MonoBehaviour
    {
        private static GameInitializer s_Instance;

        private static HeavisideCreations.Core.InputFacilitator s_InputFacilitator;


        /// <summary>
        /// Awake runs inside AddComponent in Initialize, because a new GameObject is active, so
        /// s_Instance is set before Initialize continues and any later call sees a non-null
        /// instance.
        /// </summary>
        private void Awake()
        {
            if (s_Instance == null)
            {
                s_Instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                // Extra copies are destroyed, and their OnDestroy runs as well.
                Destroy(gameObject);
            }
        }

        private void OnDestroy()
        {
            FinalizeImpl();
        }

        /// <summary>
        /// ゲーム起動時に呼ばれる
        /// </summary>
        public static void Initialize()
        {
            if (s_Instance == null)
            {
                UnityEngine.Application.targetFrameRate = 60;

                var systemObject = new UnityEngine.GameObject("GameSystem");

                systemObject.AddComponent<GameInitializer>();

                systemObject.AddComponent<SteamManager>();
                _ = SteamManager.Initialized;

                // Must run before InitializeSystemComponents, because the input facilitator reads
                // ResidentDataManager.InputDeviceController.
                ResidentDataManager.Initialize();

                InitializeSystemComponents(systemObject);
                InitializeSystemObjects();
                InitializeDebug();
            }
        }

        private static void InitializeSystemComponents(UnityEngine.GameObject targetObject)
        {
            s_InputFacilitator = targetObject.AddComponent<HeavisideCreations.Core.InputFacilitator>();
            s_InputFacilitator.Initialize(ResidentDataManager.InputDeviceController);

            Asset.IAssetCacheLoader assetCacheLoader = targetObject.AddComponent<Asset.AssetCacheLoader>();
            // The menus read from the UI prefab cache are queued and loaded before any scene reads them.
            assetCacheLoader.TryAddTaskUIPrefab("Credit");
            assetCacheLoader.TryAddTaskUIPrefab("Option/OptionMenu");
            assetCacheLoader.TryAddTaskUIPrefab("Coffee/CoffeeMenu");
            assetCacheLoader.TryAddTaskUIPrefab("Coffee/CoffeeStatus");
            assetCacheLoader.StartLoad().Subscribe();

            targetObject.AddComponent<HeavisideCreations.Core.SceneManager>();
        }

        private static void InitializeSystemObjects()
        {
            // Each instance is renamed because Instantiate appends "(Clone)" to its name.
            UnityEngine.GameObject.Instantiate(UnityEngine.Resources.Load("System/DialogManager")).name =
                "DialogManager";
            UnityEngine.GameObject.Instantiate(UnityEngine.Resources.Load("System/LoadingView")).name = "LoadingView";
            UnityEngine.GameObject.Instantiate(UnityEngine.Resources.Load("System/ScreenShutter")).name =
                "ScreenShutter";
        }

        private static void InitializeDebug()
        {
        }

        public static void Reset()
        {
        }

        /// <summary>
        /// ゲーム終了時に呼ばれる
        /// </summary>
        private void FinalizeImpl()
        {
        }
    }
}
