/*
 * Loads a person prefab for each character popped, keeps each person with its loaded asset handle,
 * and finds characters by pop order or by person index. Removing a character disposes its asset
 * handle and drops its entry. The pause state is kept in a flag, so a character popped during a
 * pause starts paused, while Pause and Resume act on every character already present.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.Asset;
using UnityEngine;

namespace Fensalix.Character
{
    /// <summary>登場キャラクターの管理: 人物を Character/Person プレハブから配置する</summary>
    internal sealed class CharacterCollection : MonoBehaviourEx, IControllableCharacterCollection
    {
        private const string c_PersonAddress = "Character/Person";

        /// <summary>
        /// Each person is kept with its asset handle so removal can release the instance; list
        /// order is pop order.
        /// </summary>
        private readonly List<(Person Person, IDisposableAsset<GameObject> Asset)> m_Characters = new List<(Person, IDisposableAsset<GameObject>)>();
        private bool m_isPausing;

        public async UniTask<ICharacter> PopCharacterAsync(ICharacterMaster master)
        {
            // Instantiated under this object; loading is cancelled if this object is destroyed
            // first.
            var asset = await ServiceLocator.Resolve<IAssetLoader>().InstantiateAsync(c_PersonAddress, transform, cancellationToken: CancellationTokenOnDestroy);
            asset.Asset.name = $"Person{master.PersonIndex}";
            var person = asset.Asset.GetComponent<Person>();
            person.PersonIndex = master.PersonIndex;
            // A character popped during a pause would otherwise move while the others stay still.
            if (m_isPausing) { person.Pause(); }
            m_Characters.Add((person, asset));
            return person;
        }

        public ICharacter GetCharacterFromIndex(int index)
        {
            return m_Characters[index].Person;
        }

        public ICharacter GetCharacterFromPersonIndex(int personIndex)
        {
            // When no match exists, Find returns the default tuple, whose Person is null, so the
            // result is null.
            return m_Characters.Find(x => x.Person.PersonIndex == personIndex).Person;
        }

        public void RemoveCharacter(ICharacter character)
        {
            // Matched by reference, so a character not made by this collection is not found and
            // nothing happens.
            int index = m_Characters.FindIndex(x => x.Person == (object)character);
            if (index < 0) { return; }
            m_Characters[index].Asset.Dispose();
            m_Characters.RemoveAt(index);
        }

        public void RemoveAllCharacters()
        {
            foreach (var character in m_Characters) { character.Asset.Dispose(); }
            m_Characters.Clear();
        }

        public void Pause()
        {
            m_isPausing = true;
            foreach (var character in m_Characters) { character.Person.Pause(); }
        }

        public void Resume()
        {
            m_isPausing = false;
            foreach (var character in m_Characters) { character.Person.Resume(); }
        }
    }
}
