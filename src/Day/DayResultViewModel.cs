/*
 * Plain holder for one day's money figures, each an independently settable int. No property
 * derives totals or balances from the others, so the code that fills it must keep TotalIncome,
 * TotalExpenditure and AfterBalance consistent.
 */
using System;

namespace Fensalix.Day
{
    /// <summary>一日結果の金額</summary>
    internal sealed class DayResultViewModel : IDayResultViewModel, IDisposable
    {
        public int CustomerPersonIndex { get; set; }
        public int EtcCustomerCount { get; set; }
        public int BeforeBalance { get; set; }
        public int CustomerCoffeeIncome { get; set; }
        public int EtcCustomerCoffeeIncome { get; set; }
        public int TotalIncome { get; set; }
        public int Rent { get; set; }
        public int Utility { get; set; }
        public int Material { get; set; }
        public int TotalExpenditure { get; set; }
        public int AfterBalance { get; set; }

        /// <summary>
        /// Empty; the object holds no resources to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
