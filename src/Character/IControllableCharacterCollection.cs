using Cysharp.Threading.Tasks;
using HeavisideCreations.Time;

namespace Fensalix.Character
{
    /// <summary>登場キャラクターの管理</summary>
    public interface IControllableCharacterCollection : IPausable
    {
        UniTask<ICharacter> PopCharacterAsync(ICharacterMaster master);
        /// <summary>index 0 is the first character popped.</summary>
        ICharacter GetCharacterFromIndex(int index);
        /// <summary>Null when that person is not on stage.</summary>
        ICharacter GetCharacterFromPersonIndex(int personIndex);
        void RemoveCharacter(ICharacter character);
        void RemoveAllCharacters();
    }
}
