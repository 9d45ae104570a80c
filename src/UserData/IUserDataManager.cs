using System.Collections.Generic;
using Fensalix.UserData.Model;

namespace Fensalix.UserData
{
    /// <summary>
    /// ユーザデータを扱うクラスのインターフェース。
    /// </summary>
    public interface IUserDataManager
    {
        #region properties

        /// <summary>
        /// 各セーブデータのメタ情報リスト。
        /// </summary>
        IReadOnlyList<IUserMetaData> MetaDataList { get; }

        #endregion properties

        #region methods

        /// <summary>
        /// ユーザデータを読み込む。
        /// </summary>
        IModifiableUserData LoadUserData(int saveSlotIndex);

        /// <summary>
        /// ユーザデータを書き込む。
        /// </summary>
        void SaveUserData(int saveSlotIndex, IUserData userData);

        #endregion methods
    }
}
