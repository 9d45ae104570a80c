/*
 * Card view whose named locator binders are what card motions bind.
 */
using System.Collections.Generic;
using HeavisideCreations.Graphics.Locator;

namespace Fensalix.BoardGame.Animals.View
{
    /// <summary>カードの表示</summary>
    internal interface ICard
    {
        IReadOnlyDictionary<string, ILocatorBinder> LocatorBinders { get; }
    }
}
