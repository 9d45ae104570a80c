/*
 * Holds the full savable state of one play-through: play time, start time, two flag maps,
 * present-day data, recollection and glossary progress, coffee logs and skill status. Each
 * changeable part is exposed through a read-only interface and a modifiable one, both backed by
 * the same object, so changes through one are visible through the other. The copy constructor
 * rebuilds every part from interfaces. The save path uses it to take a snapshot. Visit handles
 * every field except the start time. As a result, a loaded instance keeps the start time it was
 * constructed with.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using HeavisideCreations;
using HeavisideCreations.Extensions;
using HeavisideCreations.SaveData;
using Fensalix.UserData.Model;
using Fensalix.Recollection.Model;
using Fensalix.Glossary.Model;

namespace Fensalix.UserData
{
    /// <summary>
    /// ユーザーデータ
    /// </summary>
    internal sealed class UserData : IVisitable, IModifiableUserData, IUserData
    {
        //-----------
        #region Field

        private TimeSpan m_PlayTime;
        
        /// <summary>
        /// Not visited, so after loading it is the time passed to the constructor. Play time added
        /// at save is measured from that moment.
        /// </summary>
        private DateTime m_StartedTime;
        
        /// <summary>
        /// Replaced as a whole by SetGeneralFlags; it is never edited entry by entry here.
        /// </summary>
        private Dictionary<int, int> m_GeneralFlags;
        
        private Dictionary<int, int> m_TopicFlags;
        
        private PresentDayPlayData m_PresentDayPlayData;
        
        private RecollectionProgressCollection m_RecollectionProgressCollection;
        
        private GlossaryProgressCollection m_GlossaryProgressCollection;
        
        /// <summary>
        /// Each entry is a CoffeeLog created here by AddCoffeeLog or the copy constructor.
        /// </summary>
        private List<CoffeeLog> m_CoffeeLogs;
        
        private CoffeeSkillStatus m_CoffeeSkillStatus;

        #endregion
        
        //-----------
        #region Property

        public static int CurrentVersion => (int)Version.Latest;

        #endregion
        
        //-----------
        #region Public method

        public UserData(DateTime startTime)
        {
            // Play time stays zero, and every collection and nested part starts non-null, as Visit
            // requires.
            m_StartedTime = startTime;
            m_GeneralFlags = new Dictionary<int, int>();
            m_TopicFlags = new Dictionary<int, int>();
            m_PresentDayPlayData = new PresentDayPlayData();
            m_RecollectionProgressCollection = new RecollectionProgressCollection();
            m_GlossaryProgressCollection = new GlossaryProgressCollection();
            m_CoffeeLogs = new List<CoffeeLog>();
            m_CoffeeSkillStatus = new CoffeeSkillStatus();
        }

        /// <summary>
        /// The start time is copied too, so a snapshot measures session time from the same point as
        /// its source.
        /// </summary>
        public UserData(IUserData source)
        {
            m_PlayTime = source.PlayTime;
            m_StartedTime = source.StartedTime;
            m_GeneralFlags = source.GeneralFlags.ToDictionary();
            m_TopicFlags = source.TopicFlags.ToDictionary();
            m_PresentDayPlayData = new PresentDayPlayData(source.PresentDayPlayData);
            m_RecollectionProgressCollection = new RecollectionProgressCollection(source.RecollectionProgressCollection);
            m_GlossaryProgressCollection = new GlossaryProgressCollection(source.GlossaryProgressCollection);
            // Each log is rebuilt through CoffeeLog's copy constructor, which creates new nested
            // objects.
            m_CoffeeLogs = source.CoffeeLogs.Select(log => new CoffeeLog(log)).ToList();
            m_CoffeeSkillStatus = new CoffeeSkillStatus(source.CoffeeSkillStatus);
        }
        
        public TimeSpan PlayTime => m_PlayTime;
        
        public DateTime StartedTime => m_StartedTime;

        /// <summary>
        /// Adds the span and caps the total. Example: 999h30m plus 45m gives 1000h15m, which is set
        /// to 999h59m.
        /// </summary>
        public void AddPlayTime(TimeSpan timeSpan)
        {
            m_PlayTime += timeSpan;

            if (m_PlayTime.TotalHours >= 1000)
            {
                // The cap applies whenever total hours reach 1000, including exactly 1000.
                m_PlayTime = new TimeSpan(999, 59, 0);
            }
        }
        
        /// <summary>
        /// フラグを参照します。
        /// </summary>
        public IReadOnlyDictionary<int, int> GeneralFlags => m_GeneralFlags;
        
        public IReadOnlyDictionary<int, int> TopicFlags => m_TopicFlags;

        /// <summary>
        /// Replaces the whole map with one built by ToDictionary from the argument. Keys missing
        /// from the argument are dropped.
        /// </summary>
        public void SetGeneralFlags(IReadOnlyDictionary<int, int> flags)
        {
            m_GeneralFlags = flags.ToDictionary();
        }

        public void SetTopicFlags(IReadOnlyDictionary<int, int> flags)
        {
            m_TopicFlags = flags.ToDictionary();
        }

        /// <summary>
        /// Returns the same object as PresentDayPlayData, typed for modification.
        /// </summary>
        public IModifiablePresentDayPlayData ModifiablePresentDayPlayData => m_PresentDayPlayData;

        public IPresentDayPlayData PresentDayPlayData => m_PresentDayPlayData;

        public IModifiableRecollectionProgressCollection ModifiableRecollectionProgressCollection => m_RecollectionProgressCollection;

        public IRecollectionProgressCollection RecollectionProgressCollection => m_RecollectionProgressCollection;

        public IModifiableGlossaryProgressCollection ModifiableGlossaryProgressCollection =>
            m_GlossaryProgressCollection;

        public IGlossaryProgressCollection GlossaryProgressCollection => m_GlossaryProgressCollection;

        /// <summary>
        /// Exposes the stored list typed as read-only; entries are in the order they were added.
        /// </summary>
        public IReadOnlyList<ICoffeeLog> CoffeeLogs => m_CoffeeLogs;

        public ICoffeeSkillStatus CoffeeSkillStatus => m_CoffeeSkillStatus;

        public IModifiableCoffeeSkillStatus ModifiableCoffeeSkillStatus => m_CoffeeSkillStatus;

        /// <summary>
        /// コーヒーログを追加
        /// </summary>
        /// <param name="coffeeLog">コーヒーログ</param>
        public void AddCoffeeLog(ICoffeeLog coffeeLog)
        {
            // Stores a new CoffeeLog built from the argument's current values rather than the
            // argument itself.
            m_CoffeeLogs.Add(new CoffeeLog(coffeeLog));
        }

        public void Visit(ISaveDataVisitor visitor)
        {
            // The start time is deliberately absent from this sequence; see the field note.
            visitor.VisitTimeSpan(ref m_PlayTime, 1, 2116667135816961898ul, new TimeSpan());
            visitor.VisitIntIntDictionary(ref m_GeneralFlags, 1, 2517444941u, 3602348770u);
            visitor.VisitIntIntDictionary(ref m_TopicFlags, 1, 2454121661u, 2345903864u);
            m_PresentDayPlayData.Visit(visitor);
            m_RecollectionProgressCollection.Visit(visitor);
            m_GlossaryProgressCollection.Visit(visitor);
            // The list is passed without ref, so the visitor works on this list instance.
            visitor.VisitList(m_CoffeeLogs, 1, 1422818267u);
            m_CoffeeSkillStatus.Visit(visitor);
        }

        #endregion

        //-----------
        #region Enum

        public enum Version : int
        {
            /// <summary>
            /// First and Latest are both 1, so CurrentVersion is 1.
            /// </summary>
            First = 1,
            Latest = 1,
        }

        #endregion
    }
}
