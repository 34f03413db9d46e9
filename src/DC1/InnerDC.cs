using UnityEngine;

namespace DC1
{
    public class InnerDC : MonoBehaviour
    {
        GameDC gameS
        {
            get
            {
                return UIManager.Instance.game.GetComponent<GameDC>();
            }
        }
        /// <summary>
        /// Runs when the X animation finishes. The parent of this object must carry a WheelDC.
        /// </summary>
        void OnXAnimComplete()
        {
            transform.parent.GetComponent<WheelDC>().ShowPowerModeOnSpin(gameS.powerSpinValue, gameS.powerSpinMode);
        }
    }
}
