// Stand-in for the HeavisideCreations framework's MonoBehaviour base (the framework is not available here).
using System.Threading;
using UniRx;
using UnityEngine;

namespace HeavisideCreations;

public class MonoBehaviourEx : MonoBehaviour
{
    private CancellationDisposable m_OnDestroy;

    /// <summary>Cancelled when this component is destroyed.</summary>
    public CancellationToken CancellationTokenOnDestroy => (m_OnDestroy ??= new CancellationDisposable().AddTo(this)).Token;
}
