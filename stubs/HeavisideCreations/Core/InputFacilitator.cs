// Stand-in for the HeavisideCreations framework's input runtime (the framework is not available here).
using HeavisideCreations.Core.Input;
using HeavisideCreations.Input;
using UnityEngine;

namespace HeavisideCreations.Core;

/// <summary>Polls the device every frame and offers the input to the inputtables.</summary>
public sealed class InputFacilitator : MonoBehaviour
{
    private IInputDeviceController m_Controller;

    public void Initialize(IInputDeviceController controller) => m_Controller = controller;

    private void Update() => InputtableFactory.Dispatch(m_Controller.Poll(), UnityEngine.Time.deltaTime, UnityEngine.Time.unscaledDeltaTime);
}
