namespace Fensalix.Character
{
    /// <summary>キャラクターの立ち位置</summary>
    public interface ICharacterPosition
    {
    }
}
