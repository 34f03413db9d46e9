/*
 * When OnXAnimComplete runs, passes GameJoker's current power spin mode and value to
 * ShowPowerModeOnSpin on the parent's WheelJJ.
 */
using UnityEngine;

namespace JJ1
{
public class InnerJJ : MonoBehaviour
{
    private GameJoker gameS
    {
        get { return UIManager.Instance.game.GetComponent<GameJoker>(); }
    }

    void OnXAnimComplete()
    {
        transform.parent.GetComponent<WheelJJ>().ShowPowerModeOnSpin(gameS.powerSpinMode, gameS.powerSpinValue);
    }
}

}
