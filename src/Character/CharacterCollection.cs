using System;
using Cysharp.Threading.Tasks;
using Fensalix.BoardGame.Animals.View;
using HeavisideCreations;

namespace Fensalix.Character
{
    /// <summary>登場キャラクターの管理 (キャラクターのカード操作モーションも持つ)</summary>
    internal sealed class CharacterCollection : MonoBehaviourEx, IControllableCharacterCollection, ICardAnimatorCollection
    {
        public UniTask<ICharacter> PopCharacterAsync(ICharacterMaster master)
        {
            throw new NotImplementedException();
        }

        public ICharacter GetCharacterFromIndex(int index)
        {
            throw new NotImplementedException();
        }

        public void RemoveAllCharacters()
        {
            throw new NotImplementedException();
        }

        public void Pause()
        {
            throw new NotImplementedException();
        }

        public void Resume()
        {
            throw new NotImplementedException();
        }
    }
}
