// Stand-in for the HeavisideCreations framework's message contract (the framework is not available here).
using UniRx;

namespace HeavisideCreations.Message;

public interface IMessageManager
{
    /// <summary>The text of the message id ("MID_...") in the current language.</summary>
    string Get(string mid);

    IReadOnlyReactiveProperty<LanguageCode> Language { get; }
}
