/*
 * Master data naming which person to bring on stage.
 */
namespace Fensalix.Character
{
    /// <summary>登場させるキャラクターのマスタ</summary>
    public interface ICharacterMaster
    {
        int PersonIndex { get; }
    }
}
