/*
 * Speeds game time up fivefold while key 10 is held and returns it to normal speed on release. A
 * view object is shown during acceleration, and an instruction object is shown only while input is
 * enabled and no acceleration runs. Awake builds the input handler and puts everything into the
 * normal-speed state. ProcessInput acts only on press and release transitions, and SetEnabled
 * switches the handler, ending any running acceleration first.
 */
using System.Runtime.CompilerServices;
using CriWare;
using UniRx;

namespace Fensalix
{
    /// <summary>
    /// デバッグ用早送り
    /// </summary>
    internal sealed class FastForwardController : HeavisideCreations.MonoBehaviourEx, HeavisideCreations.UI.IEnablable
    {
        [UnityEngine.SerializeField]
        private UnityEngine.GameObject m_ViewObject;

        [UnityEngine.SerializeField]
        private UnityEngine.GameObject m_InstructionObject;

        private HeavisideCreations.Input.IControllableInputtable m_Inputtable;
        /// <summary>
        /// Applied to Time.timeScale, so at 5.0 a one-second scaled wait finishes in 0.2 real
        /// seconds.
        /// </summary>
        private const float c_AccelerateScale = 5.0f;
        private bool m_isAccelerating;


        private void Awake()
        {
            m_Inputtable =
                HeavisideCreations.Input.InputtableFactory.CreateInputtable(28,
                    0, ProcessInput).AddTo(this);

            // Sets timeScale to 1 and hides the view, so the component starts at normal speed
            // before any input arrives.
            DisableAcceleration();
            RefreshInstruction();
        }


        private void OnDestroy()
        {
            // Normal speed is restored if the controller goes away while the key is held.
            if (m_isAccelerating) UnityEngine.Time.timeScale = 1.0f;
        }

        private bool ProcessInput(HeavisideCreations.Input.IDeviceInput input, double deltaSeconds,
            double mouseDeltaSeconds)
        {
            var isKeyPressing = input.IsKeyPressing(10);

            // Enable and disable run only when the state changes, so repeated calls while the key
            // stays held or released do not reapply them.
            if (isKeyPressing)
            {
                if (!m_isAccelerating)
                {
                    EnableAcceleration();
                    RefreshInstruction();
                }
            }
            else
            {
                if (m_isAccelerating)
                {
                    DisableAcceleration();
                    RefreshInstruction();
                }
            }

            return false;
        }

        private void EnableAcceleration()
        {
            UnityEngine.Time.timeScale = c_AccelerateScale;
            m_ViewObject.SetActive(true);
            m_isAccelerating = true;
        }

        private void DisableAcceleration()
        {
            UnityEngine.Time.timeScale = 1.0f;
            m_ViewObject.SetActive(false);
            m_isAccelerating = false;
        }

        private void RefreshInstruction()
        {
            m_InstructionObject.SetActive(m_Inputtable.IsInputEnabled && !m_isAccelerating);
        }

        public void SetEnabled(bool isEnabled)
        {
            if (m_Inputtable.IsInputEnabled != isEnabled)
            {
                // Disabling input while the key is held would otherwise leave timeScale at 5 with
                // no input left to reset it.
                if (!isEnabled && m_isAccelerating)
                {
                    DisableAcceleration();
                }

                m_Inputtable.IsInputEnabled = isEnabled;
                RefreshInstruction();
            }
        }


    }
}
