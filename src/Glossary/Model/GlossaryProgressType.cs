namespace Fensalix.Glossary.Model
{
    /// <summary>用語の進行状況。Stored as an int; its values come with the glossary menu.</summary>
    public enum GlossaryProgressType
    {
    }
}
