/*
 * Mill prop whose status reads "ground coffee" or "empty", redrawn through SetState on each
 * SetPowder call.
 */
namespace Fensalix.Prop
{
    /// <summary>ミル</summary>
    internal sealed class Mill : AnimatableProp, IMill
    {
        private bool m_hasPowder;

        protected override string State => m_hasPowder ? "ground coffee" : "empty";

        public void SetPowder(bool hasPowder) => SetState(ref m_hasPowder, hasPowder);
    }
}
