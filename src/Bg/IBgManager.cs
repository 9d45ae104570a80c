/*
 * Contract for a pausable background manager; the background shown is switched with SetType.
 */
using Fensalix.Recollection.Model;
using HeavisideCreations.Time;

namespace Fensalix.Bg
{
    /// <summary>
    /// 背景マネージャが実装するインターフェース。
    /// </summary>
    public interface IBgManager : IPausable, IReadOnlyPausable
    {
        void SetType(BackgroundType backgroundType);
    }
}
