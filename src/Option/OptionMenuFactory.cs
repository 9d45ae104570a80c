using System;

namespace Fensalix.Option
{
    /// <summary>オプションメニューの生成</summary>
    internal sealed class OptionMenuFactory
    {
        public IOptionMenu OpenOptionMenu()
        {
            throw new NotImplementedException();
        }
    }
}
