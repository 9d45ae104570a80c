/*
 * Hands out a new PropCollection behind its public interface, since the class itself is internal.
 */
namespace Fensalix.Prop
{
    /// <summary>小道具の管理の生成</summary>
    public static class PropCollectionFactory
    {
        public static IControllablePropCollection CreatePropCollection()
        {
            return new PropCollection();
        }
    }
}
