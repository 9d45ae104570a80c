/*
 * Creates the smartphone menu presenter for the given arguments and returns it through its
 * interface.
 */
namespace Fensalix.SmartPhone
{
    /// <summary>スマートフォンメニューの生成</summary>
    internal static class SmartPhoneMenuFactory
    {
        public static ISmartPhoneMenuPresenter CreateSmartPhoneMenu(SmartPhoneMenuArgs args)
        {
            return new SmartPhoneMenuPresenter(args);
        }
    }
}
