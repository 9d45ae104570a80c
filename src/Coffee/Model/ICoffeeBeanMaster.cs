namespace Fensalix.Coffee.Model
{
    /// <summary>豆のマスタ。The taste is the bean's own at its level.</summary>
    public interface ICoffeeBeanMaster : ICoffeeTaste
    {
        int Index { get; }
    }
}
