namespace Fensalix.Day
{
    /// <summary>一日結果の金額</summary>
    internal interface IDayResultViewModel
    {
        int CustomerPersonIndex { get; }
        int EtcCustomerCount { get; }
        int BeforeBalance { get; }
        int CustomerCoffeeIncome { get; }
        int EtcCustomerCoffeeIncome { get; }
        int TotalIncome { get; }
        int Rent { get; }
        int Utility { get; }
        int Material { get; }
        int TotalExpenditure { get; }
        int AfterBalance { get; }
    }
}
