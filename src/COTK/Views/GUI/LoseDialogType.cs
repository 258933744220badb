
/*
 * CONFIRM is an alias of SINGLE_CONFIRM, and both are 0; CONFIRM_CANCEL is 1.
 */
namespace COTK.Views.GUI
{
    public enum LoseDialogType
    {
        SINGLE_CONFIRM,
        CONFIRM_CANCEL,
        CONFIRM = SINGLE_CONFIRM
    }
}
