/*
 * Instantiates the option menu prefab through the asset cache and returns it as IOptionMenu.
 */
using Fensalix.Asset;
using HeavisideCreations;

namespace Fensalix.Option
{
    /// <summary>オプションメニューの生成</summary>
    internal sealed class OptionMenuFactory
    {
        public IOptionMenu OpenOptionMenu()
        {
            return ServiceLocator.Resolve<IAssetCache>().Instantiate<IOptionMenu>("Option/OptionMenu");
        }
    }
}
