/*
 * Initializes every master data table once, in a fixed order, behind a static guard flag.
 */
using Fensalix.Coffee;
using Fensalix.Talk.Controller;
using Fensalix.Talk.Model;

namespace Fensalix.MasterData
{
    public static class Initializer
    {
        static bool s_isInitialized;

        public static void Initialize()
        {
            if (s_isInitialized) return;
            Fensalix.Message.MessageData.Initialize();
            Fensalix.Message.UnregisteredMessageData.Initialize();
            TopicMasterData.Initialize();
            TopicConditionMasterData.Initialize();
            ChoiceMasterData.Initialize();
            Fensalix.Recollection.RecollectionMasterData.Initialize();
            Fensalix.Glossary.GlossaryMasterData.Initialize();
            CoffeeSkillMasterData.Initialize();
            // The flag is set only after all calls return, so if one throws, the next call runs
            // the whole sequence again from the first table.
            s_isInitialized = true;
        }
    }
}
