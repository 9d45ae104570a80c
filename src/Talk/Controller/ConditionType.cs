namespace Fensalix.Talk.Controller
{
    /// <summary>条件式の要素の種類。Stored as an int; its values come with the talk controller.</summary>
    public enum ConditionType
    {
    }
}
