/*
 * Cup control: marks whether the cup currently holds coffee.
 */
namespace Fensalix.Prop
{
    /// <summary>コーヒーカップ</summary>
    public interface ICoffeeCup
    {
        void SetCoffee(bool hasCoffee);
    }
}
