/*
 * Base prop contract: any prop exposes the Transform it lives on.
 */
using UnityEngine;

namespace Fensalix.Prop
{
    /// <summary>小道具</summary>
    public interface IProp
    {
        Transform Transform { get; }
    }
}
