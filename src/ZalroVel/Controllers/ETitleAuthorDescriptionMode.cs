namespace ZalroVel.Controllers
{
    /// <summary>
    /// What a music panel's label shows.
    /// </summary>
    public enum ETitleAuthorDescriptionMode
    {
        Title,
        Author,
        Description
    }
}
