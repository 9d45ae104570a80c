namespace Fensalix.Recollection.Model
{
    /// <summary>回想のクリア条件。Coffee conditions need the taste value at or above Args[0].</summary>
    public enum ClearConditionType
    {
        CoffeeQuality,
        CoffeeFruitiness,
        CoffeeAcidity,
        CoffeeBitterness,
        CoffeeBody,
        BoardGameWin,
    }
}
