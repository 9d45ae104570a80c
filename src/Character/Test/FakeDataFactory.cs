/*
 * Builds a character master from a person index alone; nothing else is set.
 */
namespace Fensalix.Character.Test
{
    /// <summary>キャラクターマスタの仮データ (0 = 店員)</summary>
    public static class FakeDataFactory
    {
        public static ICharacterMaster GetCharacterMaster(int personIndex)
        {
            // Each call returns a new instance, even for the same index.
            return new FakeCharacterMaster(personIndex);
        }

        private sealed class FakeCharacterMaster : ICharacterMaster
        {
            public int PersonIndex { get; }

            public FakeCharacterMaster(int personIndex)
            {
                PersonIndex = personIndex;
            }
        }
    }
}
