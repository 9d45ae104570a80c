/*
 * Carries everything the smartphone menu presenter reads when it is created and entered: the open
 * mode, whether cancelling may close the phone, the data each screen lists, and the user data
 * behind the recollection, glossary and coffee screens.
 */
using System.Collections.Generic;
using Fensalix.Glossary.Model;
using Fensalix.Option;
using Fensalix.Recollection.Model;
using Fensalix.Talk.Model;
using Fensalix.UserData.Model;
using HeavisideCreations.Sts;

namespace Fensalix.SmartPhone
{
    /// <summary>スマートフォンメニューの引数</summary>
    internal sealed class SmartPhoneMenuArgs
    {
        /// <summary>
        /// Chooses what Enter opens: the hub, the load screen alone, or the recollection list
        /// alone.
        /// </summary>
        public SmartPhoneOpenMode OpenMode { get; set; }
        public bool IsSingleMode { get; set; }
        public bool IsTitleScene { get; set; }
        /// <summary>
        /// When true, Cancel on the first screen emits nothing, so the phone stays open.
        /// </summary>
        public bool IsProhibitedToClose { get; set; }
        public OptionMenuFactory OptionMenuFactory { get; set; }
        /// <summary>Null at the title.</summary>
        public IModifiableUserData UserData { get; set; }
        public IReadOnlyDictionary<int, IRecollectionMaster> RecollectionMasters { get; set; }
        public IReadOnlyDictionary<int, IGlossaryMaster> GlossaryMasters { get; set; }
        public IReadOnlyList<IViewModel> CoffeeSkillViewModels { get; set; }
        public IMessageLog MessageLog { get; set; }
        /// <summary>
        /// Copied to an array at construction, and each saved slot is written back at its
        /// SaveSlotIndex, so position i holds slot i.
        /// </summary>
        public IReadOnlyList<IUserMetaData> SaveSlotMetaDataList { get; set; }
        /// <summary>
        /// Focused first when it is among the selectable recollections; otherwise the caller's
        /// focus index is used.
        /// </summary>
        public IRecollectionMaster InitialSelectedRecollection { get; set; }
        public bool CanReturnToRecollectionSelect { get; set; }
        /// <summary>淹れている途中のコーヒー (コーヒーのとき以外は null)</summary>
        public ICoffeeLog CoffeeLog { get; set; }
    }
}
