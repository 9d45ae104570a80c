namespace Fensalix.Glossary.Model
{
    /// <summary>用語の進行状況。Stored as an int; the glossary lists the Opened entries.</summary>
    public enum GlossaryProgressType
    {
        /// <summary>未解放 (the value of an id that is not stored)</summary>
        Locked = 0,
        Opened = 1,
    }
}
