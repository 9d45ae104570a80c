using System;

namespace Fensalix.Character.Test
{
    /// <summary>キャラクターマスタの仮データ (0 = 店員)</summary>
    public static class FakeDataFactory
    {
        public static ICharacterMaster GetCharacterMaster(int personIndex)
        {
            throw new NotImplementedException();
        }
    }
}
