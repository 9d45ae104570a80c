/*
 * Chooses which page the smartphone menu opens first and whether a hub exists.
 */
namespace Fensalix.SmartPhone
{
    /// <summary>スマートフォンを開くときのモード</summary>
    internal enum SmartPhoneOpenMode
    {
        Normal,
        Load,
        RecollectionSelect,
    }
}
