/*
 * A clickable chip in a BetChipController_TZ row. Clicking it resets every chip in the row, stores
 * its value as the row's current selection, plays the chip sound from a parent AudioManager_TZ,
 * and marks itself either by pulling the shared highlight onto itself or by growing to 1.1 scale.
 * While selected, its first child rocks back and forth through a LeanTween rotation that ResetChip
 * cancels.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HR1
{
    [RequireComponent(typeof(Button))]
    public class BetChip_TZ : MonoBehaviour
    {

        public bool isSelected;
        public int chipValue;
        public Sprite enableSprite;
        public Sprite disableSprite;

        // The chip row and sounds of whichever game holds the chip (GameTez, and the games that
        // join BetChipController_TZ and AudioManager_TZ), not GameTez alone.
        BetChipController_TZ betChipsController
        {
            // Found again on every access, including each frame from Update.
            get { return transform.GetComponentInParent<BetChipController_TZ>(); }
        }

        public void EnableButton(bool enable)
        {
            GetComponent<Image>().sprite = enable ? enableSprite : disableSprite;
        }

        void Awake()
        {
            // Clearing first keeps a single runtime SelectChip listener on the button.
            GetComponent<Button>().onClick.RemoveAllListeners();
            GetComponent<Button>().onClick.AddListener(SelectChip);
        }

        public void SelectChip()
        {
            // Resetting the whole row first, this chip included, leaves only one chip scaled and
            // spinning.
            betChipsController.ResetChips();
            betChipsController.curSelectedChip = chipValue;
            transform.GetComponentInParent<AudioManager_TZ>().PlayMusic(GameUtil.Music.CHIPS);

            if (betChipsController.showHighlight)
                betChipsController.chipHighlight.position = this.transform.position;

            else
                this.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);

            // Turns the first child 360 degrees over 8 seconds, then back, repeating until
            // cancelled.
            LeanTween.rotateAroundLocal(this.transform.GetChild(0).gameObject, Vector3.back, 360, 8f).setLoopType(LeanTweenType.pingPong);
            isSelected = true;
        }

        void Update()
        {
            // Keeps the highlight on the chip every frame in case the chip moves after being
            // selected.
            if (isSelected && betChipsController.showHighlight)
                betChipsController.chipHighlight.position = this.transform.position;
        }

        /// <summary>
        /// The highlight is not moved here; the next selected chip repositions it.
        /// </summary>
        internal void ResetChip()
        {
            LeanTween.cancel(this.transform.GetChild(0).gameObject);
            isSelected = false;
            this.transform.localScale = new Vector3(1, 1, 1);
        }
    }
}
