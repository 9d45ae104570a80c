/*
 * Older card motion interface: fire any named trigger, or deal a card from the deck to a field
 * slot.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using HeavisideCreations.Graphics.Locator;
using UnityEngine;

namespace Fensalix.BoardGame.Animals.View
{
    /// <summary>カードのモーション (旧)</summary>
    internal interface ICardAnimatorOld
    {
        UniTask PlayAnimation(string triggerName, string stateName, CancellationToken cancellationToken);
        UniTask DeckToField(ILocatorBinder card, Vector2 blendParam, bool isOpen, CancellationToken cancellationToken);
    }
}
