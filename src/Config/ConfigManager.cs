/*
 * Owns a single ConfigData and hands it out both as a read view and as a modifier. It loads and
 * saves that data under a fixed file name and version. Applying the settings is left to four
 * callbacks given at construction. Each Reflect method calls its callback with the current data,
 * so a caller loads or edits values first and then reflects the parts it needs.
 */
using System;
using HeavisideCreations.Core.SaveData;

namespace Fensalix.Config
{
    /// <summary>コンフィグ情報を扱うクラス</summary>
    internal sealed class ConfigManager : IConfigManager
    {
        private const string c_FileName = "config.bin";
        private const int c_Version = 1;
        /// <summary>
        /// This one instance backs both properties, so an edit made through ConfigDataModifier
        /// shows at once in ConfigData.
        /// </summary>
        private readonly ConfigData m_ConfigData = new ConfigData();
        private readonly Action<IConfigData> m_ReflectSound;
        private readonly Action<IConfigData> m_ReflectGraphic;
        private readonly Action<IConfigData> m_ReflectInput;
        private readonly Action<IConfigData> m_ReflectLanguage;
        public IConfigData ConfigData => m_ConfigData;
        public IConfigDataModifier ConfigDataModifier => m_ConfigData;
        public ConfigManager(Action<IConfigData> reflectSound, Action<IConfigData> reflectGraphic,
            Action<IConfigData> reflectInput, Action<IConfigData> reflectLanguage)
        {
            m_ReflectSound = reflectSound;
            m_ReflectGraphic = reflectGraphic;
            m_ReflectInput = reflectInput;
            m_ReflectLanguage = reflectLanguage;
        }

        /// <summary>Without a file the defaults stay. Nothing is reflected here.</summary>
        public void Load()
        {
            SaveDataUtil.Load(m_ConfigData, c_FileName, c_Version);
        }

        public void Save()
        {
            SaveDataUtil.Save(m_ConfigData, c_FileName, c_Version);
        }

        public void ReflectSoundConfig() => m_ReflectSound(m_ConfigData);
        public void ReflectGraphicConfig() => m_ReflectGraphic(m_ConfigData);
        public void ReflectInputConfig() => m_ReflectInput(m_ConfigData);
        public void ReflectLanguageConfig() => m_ReflectLanguage(m_ConfigData);
    }
}
