namespace Utils
{
    /// <summary>
    /// How a shown ad ended.
    /// </summary>
    public enum EAdShowResult
    {
        Failed,
        Skipped,
        Finished
    }
}
