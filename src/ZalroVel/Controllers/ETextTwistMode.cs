namespace ZalroVel.Controllers
{
    /// <summary>
    /// How a text twister changes a character.
    /// </summary>
    public enum ETextTwistMode
    {
        TextCase,
        Randomize
    }
}
