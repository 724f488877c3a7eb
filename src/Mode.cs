/*
 * Enumerates scanning modes, and whether results show all items or only loaned ones.
 */
namespace WheresMyStuff
{
    public enum Mode
    {
        modeNone,
        modeAdd,
        modeIssue,
        modeReturn
    }

    public enum ResultMode
    {
        modeFull,
        modeOnLoan
    }
}
