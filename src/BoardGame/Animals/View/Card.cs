/*
 * A card's view object, exposing the locator binders that card animators bind to named locators.
 */
using System.Collections.Generic;
using HeavisideCreations;
using HeavisideCreations.Graphics.Locator;

namespace Fensalix.BoardGame.Animals.View
{
    /// <summary>カードの表示: one locator binder ("") moves the whole card.</summary>
    internal sealed class Card : MonoBehaviourEx, ICard
    {
        private Dictionary<string, ILocatorBinder> m_LocatorBinders;

        /// <summary>
        /// Created on first read: the first read adds one LocatorBinder component, and later reads
        /// return that same binder instead of adding another.
        /// </summary>
        public IReadOnlyDictionary<string, ILocatorBinder> LocatorBinders =>
            m_LocatorBinders ??= new Dictionary<string, ILocatorBinder> { [""] = gameObject.AddComponent<LocatorBinder>() };
    }
}
