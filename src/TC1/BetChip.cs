/*
 * Makes a bet chip selectable with the pointer. Hovering enlarges it by 20% and leaving restores
 * its size. A left click stores its value as the Game's current chip and resets the chips listed
 * in Game.selectedChip (scale, flag and spin). It then starts a looping spin on its own first
 * child. Finally it either moves the Game's shared highlight onto the chip or, when the highlight
 * is disabled, keeps the chip enlarged.
 */
namespace TC1
{
    using UnityEngine;
    using UnityEngine.EventSystems;

    public class BetChip : HandCursorButton, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
    {
        /// <summary>
        /// Looked up again on every access by searching the parents, so the chip has to sit under a
        /// Game object.
        /// </summary>
        private Game gameS => this.GetComponentInParent<Game>();

        /// <summary>
        /// Value passed to SelectChip on a left click, which ends up in Game.curChip.
        /// </summary>
        public int chips;

        public bool selected { get; set; }

        public Transform dummyChipHighliht;

        // Use this for initialization
        private void Start()
        {

        }

        // Update is called once per frame
        private void Update()
        {

        }

        public new void OnPointerEnter(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);
            transform.localScale = new Vector3(1.2f,1.2f,1.2f);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            base.OnPointerClick(eventData);
            // The base handler runs for every button, but only the left button selects.
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                SelectChip(chips);
            }
        }

        public new void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);
            // Exit resets the scale, except on a selected chip that SelectChip enlarged
            // because the highlight is disabled.
            transform.localScale = (selected && !gameS.ShowChiphighlight) ? new Vector3(1.2f, 1.2f, 1.2f) : Vector3.one;
        }

        public void SelectChip(int chip)
        {
            AudioManager.Instance.PlayMusic(AudioManager.Music.CHIPS);
            int chidCount = transform.parent.childCount;
            // Clears earlier selections by restoring their scale, clearing their flag and stopping
            // the spin tween on their first child.
            foreach (GameObject obj in gameS.selectedChip)
            {
                obj.transform.localScale = Vector3.one;
                obj.GetComponent<BetChip>().selected = false;
                LeanTween.cancel(obj.transform.GetChild(0).gameObject);
            }
            // Rotates the first child 360 degrees about the back axis over 8 seconds and keeps
            // repeating.
            LeanTween.rotateAroundLocal(transform.GetChild(0).gameObject, Vector3.back, 360, 8.0f).setLoopType(LeanTweenType.animationCurve);

            gameS.curChip = chip;
            if (gameS.ShowChiphighlight)
            {
                gameS.chipHighlight.gameObject.SetActive(true);
                // The highlight takes the chip's local position, which places it over the chip
                // only if both share the same parent space.
                gameS.chipHighlight.transform.localPosition = transform.localPosition;
            }
            else
            {
                gameS.chipHighlight.gameObject.SetActive(false);
                transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            }
            // OnPointerExit reads this flag to decide whether the chip stays enlarged.
            selected = true;
        }        
    }

}
