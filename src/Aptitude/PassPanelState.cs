/*
 * Names the two states of a pass panel: normal or expired.
 */
namespace Aptitude
{
    public enum PassPanelState
    {
        NORMAL,
        EXPIRED_PASS
    }

}
