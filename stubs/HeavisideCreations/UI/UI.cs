// Stand-in for the HeavisideCreations framework's UI element contracts (the framework is not available here).
using System.Threading;
using Cysharp.Threading.Tasks;

namespace HeavisideCreations.UI;

public interface IEnablable
{
    void SetEnabled(bool isEnabled);
}

public interface IFocusable
{
    void SetFocusing(bool isFocusing);
}

public interface IUIElement
{
    UniTask Enter(CancellationToken cancellationToken);
}
