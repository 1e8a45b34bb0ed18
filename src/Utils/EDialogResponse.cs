namespace Utils
{
    /// <summary>
    /// The answer of a dialog; Custom for its own buttons, told apart by their index.
    /// </summary>
    public enum EDialogResponse
    {
        Custom,
        OK,
        Yes,
        No
    }
}
