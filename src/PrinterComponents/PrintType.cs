/*
 * Names six print job kinds, covering claims, saved bets, reprints and cancellations.
 */
namespace PrinterComponents
{
    public enum PrintType
    {
        ALL_CLAIM,
        AUTO_CLAIM,
        BETSAVED,
        REPRINT,
        CLAIM,
        CANCEL
    }
}
