/*
 * Chooses the buttons Dialog.Show makes: OK alone, or Yes and No.
 */
namespace Utils
{
    public enum EDialogButtons
    {
        OK,
        YesNo
    }
}
