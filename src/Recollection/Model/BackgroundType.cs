/*
 * Backgrounds that a recollection can be shown against, chosen per master.
 */
namespace Fensalix.Recollection.Model
{
    /// <summary>背景の種類</summary>
    public enum BackgroundType
    {
        LivingRoom,
        NightForInitial,
        NightForRepeat,
    }
}
