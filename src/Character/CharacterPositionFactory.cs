using System;

namespace Fensalix.Character
{
    /// <summary>立ち位置の生成</summary>
    public static class CharacterPositionFactory
    {
        public static ICharacterPosition CreateClerkPosition(ClerkPosition clerkPosition = ClerkPosition.Counter1)
        {
            throw new NotImplementedException();
        }

        public static ICharacterPosition CreateChairPosition(int chairIndex)
        {
            throw new NotImplementedException();
        }
    }
}
