/*
 * A prop that also exposes the Animator driving its animation.
 */
using UnityEngine;

namespace Fensalix.Prop
{
    /// <summary>アニメーションする小道具</summary>
    public interface IAnimatableProp : IProp
    {
        Animator Animator { get; }
    }
}
