// Stand-in for UnityEngine.Assertions (Unity is not available here): the game only names Assert in an alias.
namespace UnityEngine.Assertions;

public static class Assert { }
