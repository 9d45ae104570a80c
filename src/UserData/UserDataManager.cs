/*
 * Manages eleven save slots. Each slot has a metadata file named by its two-digit index plus
 * ".meta" and two data files that alternate as described in UserMetaData. The constructor creates
 * empty metadata for slots 0 through 10. LoadMetaData must run before LoadUserData, or every slot
 * looks unsaved. SaveUserData writes a snapshot with this session's play time added, then updates
 * and writes the slot's metadata so that it points to the new file.
 */
using System;
using System.Collections.Generic;
using HeavisideCreations.Core.SaveData;
using HeavisideCreations.SaveData;
using Fensalix.UserData.Model;
using Fensalix.Recollection.Model;

namespace Fensalix.UserData
{
    /// <summary>
    /// ユーザーデータを管理するクラス
    /// </summary>
    internal sealed class UserDataManager : IUserDataManager
    {
        //-----------
        #region Field

        private const string c_SaveDataFilePrefix = "U51q04Im/";

        /// <summary>
        /// One entry per slot, indexed by slot number. Slots outside 0–10 throw
        /// IndexOutOfRangeException in the load and save methods.
        /// </summary>
        private UserMetaData[] m_MetaDataList;
        #endregion

        //-----------
        #region Private method

        private string GetSaveDataFilePath(string fileName)
        {
            // Steamから起動している場合
            if (SteamManager.Initialized)
            {
                // When Steam is initialized, the user's Steam ID becomes the leading folder, so
                // each account has separate saves.
                return $"{Steamworks.SteamUser.GetSteamID()}/{c_SaveDataFilePrefix}{fileName}";
            }
            // 　Steamから起動していない場合
            else
            {
                // Without Steam, only c_SaveDataFilePrefix is placed before the file name.
                return $"{c_SaveDataFilePrefix}{fileName}";
            }
        }

        #endregion


        //-----------
        #region Public method

        public IReadOnlyList<IUserMetaData> MetaDataList => m_MetaDataList;

        public UserDataManager()
        {
            // The count 11 is written both here and in the loop bound.
            m_MetaDataList = new UserMetaData[11];
            for (int slotIndex = 0; slotIndex < 11; slotIndex++)
            {
                m_MetaDataList[slotIndex] = new UserMetaData(slotIndex);
            }
        }

        public void LoadMetaData()
        {
            for (int slotIndex = 0; slotIndex < m_MetaDataList.Length; slotIndex++)
            {
                // Reads each slot's metadata into its existing instance, in slot order.
                SaveDataUtil.Load(m_MetaDataList[slotIndex], GetSaveDataFilePath($"{slotIndex:D2}.meta"), UserMetaData.CurrentVersion);
            }
        }

        public IModifiableUserData LoadUserData(int saveSlotIndex)
        {
            // 途中セーブがない場合
            string fileName = m_MetaDataList[saveSlotIndex].LoadUserDataFileName;
            // A null or empty name means the slot has no saved data, so fresh data starting now is
            // returned.
            if (string.IsNullOrEmpty(fileName))
            {
                return new UserData(DateTime.Now);
            }
            
            // データを読み込んで返します。
            UserData userData = new UserData(DateTime.Now);
            // The start time stays DateTime.Now because it is not visited, so the next save counts
            // play time from this load.
            SaveDataUtil.Load(userData, GetSaveDataFilePath(fileName), UserData.CurrentVersion);

            return userData;
        }

        public void SaveUserData(int saveSlotIndex, IUserData userData)
        {
            // Names the file that is not current, so the previous data file stays untouched while
            // the new one is written.
            string fileName = m_MetaDataList[saveSlotIndex].SaveUserDataFileName;

            DateTime saveTime = DateTime.Now;
            
            // ファイルに保存します
            UserData tempUserData = new UserData(userData);
            // Only the snapshot gets the session time, and the caller's data keeps its own play
            // time and start time. Example: data loaded with 2h and saved after 30m writes 2h30m.
            // Saved again 10m later, it writes 2h40m, with no double counting.
            tempUserData.AddPlayTime(saveTime - userData.StartedTime);
            // The data file is written before the metadata, so the metadata switches files only
            // after the new data file has been written.
            SaveDataUtil.Save(tempUserData, GetSaveDataFilePath(fileName), UserData.CurrentVersion);

            // メタデータを更新して、保存します
            m_MetaDataList[saveSlotIndex].SetSaveCompleted(tempUserData, saveTime, RecollectionMasterDataUtil.GetMasterDictionary());
            // Written to the same path that LoadMetaData reads for this slot.
            SaveDataUtil.Save(m_MetaDataList[saveSlotIndex], GetSaveDataFilePath($"{saveSlotIndex:D2}.meta"), UserMetaData.CurrentVersion);
        }
        #endregion
    }
}
