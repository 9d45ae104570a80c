/*
 * Grinder control: sets whether the mill holds ground powder.
 */
namespace Fensalix.Prop
{
    /// <summary>ミル</summary>
    public interface IMill
    {
        void SetPowder(bool hasPowder);
    }
}
