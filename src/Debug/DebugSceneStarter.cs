/*
 * Abstract scene starter base from which debug test scenes derive.
 */
using Fensalix.Scene;

namespace Fensalix.Debug
{
	internal abstract class DebugSceneStarter : SceneStarter
	{
	}
}
