namespace Fensalix.Glossary.Model
{
    /// <summary>用語の進行状況。Stored as an int; the glossary lists the Opened entries.</summary>
    public enum GlossaryProgressType
    {
        Opened = 1,
    }
}
