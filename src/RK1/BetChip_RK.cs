using UnityEngine;
using UnityEngine.UI;

namespace RK1
{
    /// <summary>
    /// One chip of the RK1 tray. The click listener is wired in Awake, so a Button component is
    /// required.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class BetChip_RK : MonoBehaviour
    {
        public bool isSelected;
        public int chipValue;

        GameRK gameS
        {
            get { return transform.GetComponentInParent<GameRK>(); }
        }

        void Awake()
        {
            GetComponent<Button>().onClick.RemoveAllListeners();
            GetComponent<Button>().onClick.AddListener(SelectChip);
        }

        /// <summary>
        /// All chips are reset first, so only one is ever selected.
        /// </summary>
        public void SelectChip()
        {
            gameS.betChipsController.ResetChips();
            gameS.betChipsController.curSelectedChip = chipValue;
            gameS.PlayMusic(GameUtil.Music.CHIPS);
            this.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
            isSelected = true;
        }

        internal void ResetChip()
        {
            isSelected = false;
            this.transform.localScale = new Vector3(1, 1, 1);
        }
    }
}
