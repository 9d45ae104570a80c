/*
 * Builds the process-wide services once, through static members, and registers most of them in
 * ServiceLocator. Order matters: the config is loaded before input, messages and sound, because
 * each reads ConfigData, and the graphic settings are applied last from that data. ConfigManager
 * gets four reflect callbacks, which push a changed config into the sound player, the screen, the
 * input controller and the message manager. FinalizeEx disposes only what went into s_Disposables,
 * which here is the menu preloader.
 */
using Fensalix.Config;
using Fensalix.Message;
using Fensalix.Sound;
using Fensalix.UserData;
using HeavisideCreations;
using HeavisideCreations.Asset;
using HeavisideCreations.Core.Asset;
using HeavisideCreations.Core.Input;
using HeavisideCreations.Input;
using UniRx;
using UnityEngine;
using IMessageManager = HeavisideCreations.Message.IMessageManager;

namespace Fensalix
{
    sealed class ResidentDataManager
    {
        private static bool s_isInitialized;
        private static CompositeDisposable s_Disposables;
        private static ConfigManager s_ConfigManager;
        private static UserDataManager s_UserDataManager;
        private static MessageManager s_MessageManager;
        private static SoundPlayer s_SoundPlayer;
        public static IInputDeviceController InputDeviceController { get; private set; }
        /// <summary>
        /// Set by InitializeAssetPreloader to the preloader for the smartphone menu prefabs.
        /// </summary>
        public static IAssetPreloader Preloader;

        public static void Initialize()
        {
            // Because of the flag, later calls do nothing.
            if (!s_isInitialized)
            {
                s_Disposables = new CompositeDisposable();
                InitializeAssetLoader();
                InitializeAssetPreloader();
                InitializeMasterData();
                InitializeConfig();
                InitializeUserData();
                InitializeInput();
                InitializeMessage();
                InitializeSound();
                ReflectGraphicConfig(s_ConfigManager.ConfigData);
                s_isInitialized = true;
            }
        }

        public static void FinalizeEx()
        {
            if (s_isInitialized)
            {
                s_Disposables.Dispose();
            }
        }

        private static void InitializeAssetLoader()
        {
            ServiceLocator.Register<IAssetLoader>(AssetLoaderFactory.CreateAssetLoader());
        }

        private static void InitializeAssetPreloader()
        {
            // Adding the preloader to s_Disposables lets FinalizeEx dispose it.
            IControllableAssetPreloader preloader = AssetLoaderFactory.CreateAssetPreloader().AddTo(s_Disposables);
            preloader.AddPreloadTask(PreloadTaskFactory.Create<GameObject>("Menu/SmartPhoneMenu"));
            preloader.AddPreloadTask(PreloadTaskFactory.Create<GameObject>("Menu/SmartPhone/HubMenu"));
            preloader.AddPreloadTask(PreloadTaskFactory.Create<GameObject>("Menu/SmartPhone/CoffeeLog"));
            preloader.AddPreloadTask(PreloadTaskFactory.Create<GameObject>("Menu/SmartPhone/LoadMenu"));
            preloader.AddPreloadTask(PreloadTaskFactory.Create<GameObject>("Menu/SmartPhone/SaveMenu"));
            preloader.AddPreloadTask(PreloadTaskFactory.Create<GameObject>("Menu/SmartPhone/RecollectionSelect"));
            preloader.AddPreloadTask(PreloadTaskFactory.Create<GameObject>("Menu/SmartPhone/Glossary"));
            preloader.AddPreloadTask(PreloadTaskFactory.Create<GameObject>("Menu/SmartPhone/CoffeeSkill"));
            preloader.AddPreloadTask(PreloadTaskFactory.Create<GameObject>("Menu/SmartPhone/MessageLog"));
            Preloader = preloader;
        }

        private static void InitializeMasterData()
        {
            MasterData.Initializer.Initialize();
        }

        private static void InitializeConfig()
        {
            // Each callback is a static method of this class, so it works on the shared instances
            // created by the other Initialize steps.
            s_ConfigManager
                    = new ConfigManager(ReflectSoundConfig, ReflectGraphicConfig, ReflectInputConfig, ReflectLanguageConfig);
            s_ConfigManager.Load();
            ServiceLocator.Register<IConfigManager>(s_ConfigManager);
        }

        private static void InitializeUserData()
        {
            s_UserDataManager = new UserDataManager();
            s_UserDataManager.LoadMetaData();
            ServiceLocator.Register<IUserDataManager>(s_UserDataManager);
        }

        private static void InitializeInput()
        {
            // Key bindings are read from ConfigData through the callback passed here.
            InputDeviceController
                    = InputDeviceControllerFactory.CreateDeviceController(20,
                                                                          s_ConfigManager.ConfigData.GetKeyBindConfigCallback);
            ServiceLocator.Register<IKeyBind>(InputDeviceController.KeyBind);
            ServiceLocator.Register<IDeviceOutput>(InputDeviceController.DeviceOutput);
        }

        private static void InitializeMessage()
        {
            s_MessageManager = new MessageManager(s_ConfigManager.ConfigData.Language);
            ServiceLocator.Register<IMessageManager>(s_MessageManager);
        }

        private static void InitializeSound()
        {
            // The sound player comes from a prefab loaded from Resources. Its volume callback is
            // set before the first ReflectSoundConfig so that the volumes come from the loaded
            // config.
            s_SoundPlayer = Object.Instantiate(Resources.Load("System/SoundPlayer") as GameObject)
                                  .GetComponent<SoundPlayer>();
            s_SoundPlayer.GetVolumeConfigCallback = s_ConfigManager.ConfigData.GetVolumeConfigCallback;
            s_SoundPlayer.ReflectSoundConfig();
        }

        /// <summary>
        /// The argument is unused. The player reads its volumes through GetVolumeConfigCallback.
        /// </summary>
        private static void ReflectSoundConfig(IConfigData configData)
        {
            s_SoundPlayer.ReflectSoundConfig();
        }

        private static void ReflectGraphicConfig(IConfigData configData)
        {
            // Window modes not listed here leave the screen unchanged.
            switch (configData.WindowMode)
            {
                case HeavisideCreations.WindowMode.Fullscreen:
                {
                    Resolution resolution = Screen.currentResolution;
                    // Tests whether the display is wider than 16:9. The casts to long keep the
                    // products from overflowing int. Example: 2560x1080 gives 17280 < 23040, so
                    // the first branch runs. 1920x1080 gives 17280 vs 17280, so the else branch
                    // runs.
                    if ((long)resolution.height * 16
                        < (long)resolution.width * 9)
                    {
                        // The width keeps the display's aspect at the configured height. With
                        // WindowHeight 1080 on a 2560x1080 display: 1080*2560/1080 = 2560. The
                        // multiplication happens before the integer division, so little precision
                        // is lost.
                        Screen.SetResolution(configData.WindowHeight * resolution.width / resolution.height,
                                             configData.WindowHeight,
                                             true);
                    }
                    else
                    {
                        Screen.SetResolution(configData.WindowWidth, configData.WindowHeight, true);
                    }
                    break;
                }
                case HeavisideCreations.WindowMode.Onwindow:
                    Screen.SetResolution(configData.WindowWidth, configData.WindowHeight, false);
                    break;
                case HeavisideCreations.WindowMode.ExclusiveFullscreen:
                    Screen.SetResolution(configData.WindowWidth, configData.WindowHeight, FullScreenMode.ExclusiveFullScreen);
                    break;
            }
        }

        /// <summary>
        /// The argument is unused. The controller rereads its bindings through the callback it got
        /// in InitializeInput.
        /// </summary>
        private static void ReflectInputConfig(IConfigData configData)
        {
            InputDeviceController.ReflectKeyBindConfig();
        }

        private static void ReflectLanguageConfig(IConfigData configData)
        {
            s_MessageManager.SetLanguageCode(configData.Language);
        }
    }
}
