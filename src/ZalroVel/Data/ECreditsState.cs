namespace ZalroVel.Data
{
    /// <summary>
    /// The steps each credits section goes through.
    /// </summary>
    public enum ECreditsState
    {
        Start,
        Texts,
        ClearArea,
        End
    }
}
