/*
 * Resolves message IDs to text in the current language, looking first in the registered message
 * table, then in the unregistered table, and yielding an empty string when nothing matches. The
 * language lives in a reactive property, so subscribers can follow changes made through
 * SetLanguageCode. Both tables are resolved from the ServiceLocator in the constructor, so they
 * have to be registered before the manager is built.
 */
using HeavisideCreations;
using HeavisideCreations.MasterData;
using HeavisideCreations.Message;
using UniRx;
namespace Fensalix.Message
{
    internal sealed class MessageManager : IMessageManager
    {
        ReactiveProperty<LanguageCode> m_Language;
        public IReadOnlyReactiveProperty<LanguageCode> Language => m_Language;

        // MessageDataは、midで参照できる実データを管理しているクラス
        IMasterDataOrderedDictionary<IMessageData> m_Dictionary;
        // 未登録文章用
        IMasterDataOrderedDictionary<IUnregisteredMessageData> m_UnregisteredDictionary;

        public MessageManager(LanguageCode initialLanguageCode)
        {
            m_Dictionary = ServiceLocator.ResolveOrderedDictionary<IMessageData>();
            m_UnregisteredDictionary = ServiceLocator.ResolveOrderedDictionary<IUnregisteredMessageData>();

            var initialLang = initialLanguageCode;
            // An explicit language is kept as given; Unknown falls back to Japanese, or to Steam's
            // UI language when Steam is initialized: "japanese" gives Ja and any other value, such
            // as "english", gives En.
            if (initialLang == LanguageCode.Unknown)
            {
                initialLang = LanguageCode.Ja;
                if (SteamManager.Initialized)
                {
                    var steamLang = Steamworks.SteamUtils.GetSteamUILanguage();
                    if (steamLang == "japanese")
                    {
                        initialLang = LanguageCode.Ja;
                    }
                    else
                    {
                        initialLang = LanguageCode.En;
                    }
                }
            }
            m_Language = new ReactiveProperty<LanguageCode>(initialLang);
        }

        public string Get(string mid)
        {
            var data = m_Dictionary.TryGetFromId(mid);

            if (data == null)
            {
                var unregisteredData = m_UnregisteredDictionary.TryGetFromId(mid);

                if (unregisteredData == null)
                {
                    return DebugFault(mid);
                }
                else
                {
                    // Unregistered rows have only Japanese text, so every language gets the
                    // Japanese string here.
                    switch (m_Language.Value)
                    {
                        case LanguageCode.Ja:
                            return unregisteredData.Japanese;

                        default:
                            return unregisteredData.Japanese;
                    }
                }
            }

            // The redirect is followed once: if mid "a" names "b", b's text is returned, b's own
            // ReplaceId is ignored, and a missing "b" yields an empty string.
            if (!string.IsNullOrEmpty(data.ReplaceId))
            {
                data = m_Dictionary.TryGetFromId(data.ReplaceId);
                if (data == null)
                {
                    return DebugFault(mid);
                }
            }
            switch (m_Language.Value)
            {
                case LanguageCode.Ja:
                    return data.Japanese;

                case LanguageCode.En:
                    return data.English;

                default:
                    return DebugFault(mid);
            }
        }

        private string DebugFault(string mid)
        {
            return "";
        }

        public void SetLanguageCode(LanguageCode languageCode)
        {
            m_Language.Value = languageCode;
        }
    }
}
