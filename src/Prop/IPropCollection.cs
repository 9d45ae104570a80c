namespace Fensalix.Prop
{
    /// <summary>小道具の参照</summary>
    public interface IPropCollection
    {
        T GetProp<T>(string name);
    }
}
