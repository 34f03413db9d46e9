/*
 * Names seven info panel states, numbered from HISTORY as 0 to SUMMARY as 6.
 */
using UnityEngine;

public enum InfoPanelState
{
    HISTORY,
    RESULT,
    REPORT,
    PAYSLIP,
    UNCLAIM,
    RULES,
    SUMMARY
}
