/*
 * Chooses a dialog's icon; any value other than Error or Warning shows the information sprite.
 */
namespace Utils
{
    public enum EDialogType
    {
        Information,
        Warning,
        Error
    }
}
