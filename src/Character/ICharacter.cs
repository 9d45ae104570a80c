/*
 * A character on stage: its animator, a timed move to a position, and camera attachment.
 */
using Cysharp.Threading.Tasks;
using HeavisideCreations.Graphics.Locator;
using UnityEngine;

namespace Fensalix.Character
{
    /// <summary>登場しているキャラクター</summary>
    public interface ICharacter
    {
        Animator Animator { get; }
        UniTask MovePosition(ICharacterPosition position, float delay = 0f, float duration = 0f);
        void AttachCamera(ILocatorBinder cameraLocatorBinder);
    }
}
