/*
 * Clicking a chip clears every chip in GameSC's chip row, records this chip's value as the
 * selection and plays the chip sound. The selection is then marked by moving the shared highlight
 * onto the chip, or by scaling the chip up if the row has no highlight. The chip's first child
 * also rocks back and forth.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SC1
{
    /// <summary>
    /// A chip of GameSC's chip row: HR1's BetChip_TZ, whose selection reaches for GameTez; here it
    /// reaches for GameSC. Resetting is BetChip_TZ's own.
    /// </summary>
    public class BetChip_SC : HR1.BetChip_TZ
    {
        GameSC gameS
        {
            get { return transform.GetComponentInParent<GameSC>(); }
        }

        /// <summary>
        /// Clearing the click listeners first leaves this class's SelectChip as the only handler.
        /// </summary>
        void Awake()
        {
            GetComponent<Button>().onClick.RemoveAllListeners();
            GetComponent<Button>().onClick.AddListener(SelectChip);
        }

        /// <summary>
        /// Because this is declared with new, a call through a BetChip_TZ reference would run the
        /// base method; that is why BetChipController_SC casts to BetChip_SC first.
        /// </summary>
        new public void SelectChip()
        {
            gameS.betChipsController.ResetChips();
            gameS.betChipsController.curSelectedChip = chipValue;
            gameS.PlayMusic(GameUtil.Music.CHIPS);

            if (gameS.betChipsController.showHighlight)
                gameS.betChipsController.chipHighlight.position = this.transform.position;
            else
                this.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);

            LeanTween.rotateAroundLocal(this.transform.GetChild(0).gameObject, Vector3.back, 360, 8f).setLoopType(LeanTweenType.pingPong);
            isSelected = true;
        }

        /// <summary>
        /// The highlight is moved every frame, so it stays on the selected chip even if the chip
        /// moves.
        /// </summary>
        void Update()
        {
            if (isSelected && gameS.betChipsController.showHighlight)
                gameS.betChipsController.chipHighlight.position = this.transform.position;
        }
    }
}
