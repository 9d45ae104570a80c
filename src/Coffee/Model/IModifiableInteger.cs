/*
 * A mutable integer box that lets skills adjust a value in place.
 */
namespace Fensalix.Coffee.Model
{
    /// <summary>スキルが書き換える整数</summary>
    public interface IModifiableInteger
    {
        int Value { get; set; }
    }
}
