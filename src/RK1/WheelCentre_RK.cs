using UnityEngine;

namespace RK1
{
    public class WheelCentre_RK : MonoBehaviour
    {
        /// <summary>
        /// Searches from the parent upward, so the controller must be an ancestor of this object's
        /// parent.
        /// </summary>
        public void OnAnimComplete()
        {
            WheelController_RK controller = transform.parent.GetComponentInParent<WheelController_RK>();
            controller.ShowBonusOnSpin();
        }
    }
}
