namespace Fensalix.Prop
{
    /// <summary>小道具の参照</summary>
    public interface IPropCollection
    {
        /// <summary>The registered prop's component of type T; default when no prop has the name.</summary>
        T GetProp<T>(string name);
    }
}
