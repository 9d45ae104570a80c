/*
 * Clerk spot; its numeric value becomes the clerk's x coordinate.
 */
namespace Fensalix.Character
{
    /// <summary>店員の立ち位置</summary>
    public enum ClerkPosition
    {
        Counter1,
    }
}
