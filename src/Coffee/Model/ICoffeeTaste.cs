/*
 * Five float axes of taste, shared by bean masters and by brew results.
 */
namespace Fensalix.Coffee.Model
{
    /// <summary>コーヒーの味</summary>
    public interface ICoffeeTaste
    {
        float Quality { get; }
        float Fruitiness { get; }
        float Acidity { get; }
        float Bitterness { get; }
        float Body { get; }
    }
}
