/*
 * Cup prop whose displayed state is "coffee" or "empty", refreshed through the base SetState on
 * every change.
 */
namespace Fensalix.Prop
{
    /// <summary>コーヒーカップ</summary>
    internal sealed class CoffeeCup : AnimatableProp, ICoffeeCup
    {
        private bool m_hasCoffee;

        protected override string State => m_hasCoffee ? "coffee" : "empty";

        public void SetCoffee(bool hasCoffee) => SetState(ref m_hasCoffee, hasCoffee);
    }
}
