/*
 * Holds the metadata for one save slot: which of its two data files is current, the last
 * recollection, the cleared count, play time and timestamp. The two file-name properties implement
 * double buffering: each save writes the file that is not current, and SetSaveCompleted then marks
 * that file as current. The slot index comes from the constructor and is not visited. The other
 * five fields are passed to the save-data visitor.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using HeavisideCreations.SaveData;
using Fensalix.Recollection.Model;

namespace Fensalix.UserData.Model
{
    /// <summary>
    /// UserDataを管理するクラス
    /// </summary>
    internal sealed class UserMetaData : IVisitable, IUserMetaData
    {
        //-----------
        #region Field

        private int m_CurrentUserDataFileIndex;
        /// <summary>
        /// Copied from the present-day data at each save.
        /// </summary>
        private int m_PreviousRecollectionId;
        /// <summary>
        /// Recomputed at each save from the recollection master data.
        /// </summary>
        private int m_ClearedRecollectionCount;

        /// <summary>
        /// プレイ時間
        /// </summary>
        private TimeSpan m_PlayTime;
        
        /// <summary>
        /// 記録時間
        /// </summary>
        private DateTime m_TimeStamp;

        #endregion

        //-----------
        #region Property

        /// <summary>
        /// バージョン
        /// </summary>
        public static int CurrentVersion => (int)Version.Latest;
        
        /// <summary>
        /// 読み込むUserData
        /// </summary>
        public string LoadUserDataFileName
        {
            // Index 1 means file a is current and 2 means file b. Index 0 (never saved) and any
            // other value give null, which tells the loader that the slot has no data file.
            get
            {
                switch (m_CurrentUserDataFileIndex)
                {
                    case 1:
                        // Example: slot 3 with index 1 gives "03a.bin".
                        return $"{SaveSlotIndex:D2}a.bin";
                    case 2:
                        return $"{SaveSlotIndex:D2}b.bin";
                    default:
                        return null;
                }
            }
        }
        
        /// <summary>
        /// 保存するUserData
        /// </summary>
        public string SaveUserDataFileName
        {
            // Always names the file that LoadUserDataFileName does not. Index 0 or 2 writes a and
            // index 1 writes b. An unknown index gives an empty string.
            get
            {
                switch (m_CurrentUserDataFileIndex)
                {
                    case 1:
                        return $"{SaveSlotIndex:D2}b.bin";
                    case 0:
                    case 2:
                        return $"{SaveSlotIndex:D2}a.bin";
                    default:
                        return "";
                }
            }
        }
        
        /// <summary>
        /// Set only in the constructor and not visited, so it never comes from a loaded file.
        /// </summary>
        public int SaveSlotIndex { get; }

        public int PreviousRecollectionId => m_PreviousRecollectionId;
        
        public int ClearedRecollectionCount => m_ClearedRecollectionCount;
        
        public TimeSpan PlayTime => m_PlayTime;
        
        public DateTime TimeStamp => m_TimeStamp;

        #endregion
        
        #region Constructor

        public UserMetaData(int saveSlotIndex)
        {
            SaveSlotIndex = saveSlotIndex;
        }
        
        #endregion
        
        //-----------
        #region Public method

        public void SetSaveCompleted(IUserData userData, DateTime timeStamp, IReadOnlyDictionary<int, IRecollectionMaster> recollectionMasters)
        {
            // Copied from the saved snapshot, so it reflects the data as written.
            m_PreviousRecollectionId = userData.PresentDayPlayData.PreviousRecollectionId;
            // Counts the recollections in the master data whose progress is at least
            // Completed.
            m_ClearedRecollectionCount = recollectionMasters.Where(pair => userData.RecollectionProgressCollection.GetProgress(pair.Key) >= Recollection.Model.RecollectionProgressType.Completed).Count();
            
            // Trace: 0 becomes 1, 1 becomes 2, and 2 becomes 1. After every save, the loader
            // therefore reads the file that was just written.
            m_CurrentUserDataFileIndex = m_CurrentUserDataFileIndex == 0 ? 1 : 3 - m_CurrentUserDataFileIndex;
            // The snapshot's play time, which already includes the session time added before
            // saving.
            m_PlayTime = userData.PlayTime;
            m_TimeStamp = timeStamp;
        }
        
        public void Visit(ISaveDataVisitor visitor)
        {
            // The default of 0 is the never-saved state, in which the loader has no file to read.
            visitor.VisitInt(ref m_CurrentUserDataFileIndex, 1, 535680488u, 0);
            visitor.VisitInt(ref m_PreviousRecollectionId, 1, 1694842026u, 0);
            visitor.VisitInt(ref m_ClearedRecollectionCount, 1, 3618124185u, 0);
            // The TimeSpan and DateTime defaults are their zero values.
            visitor.VisitTimeSpan(ref m_PlayTime, 1, 15265812422665344657ul, new TimeSpan());
            visitor.VisitDateTime(ref m_TimeStamp, 1, 6551331706582357462ul, new DateTime());
        }

        #endregion

        //-----------
        #region Enum

        private enum Version : int
        {
            /// <summary>
            /// First and Latest share the value 1, so CurrentVersion is 1.
            /// </summary>
            First = 1,
            Latest = 1,
        }

        #endregion
    }
}
