/*
 * Implements a selectable bet chip for the JJ1 game, with a small helper that deactivates its own
 * GameObject. Selecting a chip clears selection, highlight, scale and spin tweens on every sibling
 * BetChip. It then spins its own first child and writes the chip value to the parent GameJoker's
 * curChip. While selected, Update keeps the shared chip highlight on the chip's position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace JJ1
{
    public class AnimationEndE : MonoBehaviour
    {
        public void DisableObject()
        {
            gameObject.SetActive(false);
        }
    }
    public class BetChip : HandCursorButton, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
    {
        /// <summary>
        /// The parent is looked up on every access, including once per frame from Update while this
        /// chip is selected.
        /// </summary>
        GameJoker gameS { get { return GetComponentInParent<GameJoker>(); } }


        public bool selected;
        public int chips;

        public Transform dummyChipHighliht;

        void Start()
        {

        }

        void Update()
        {

            if (selected)
            {
                // The chip highlight is assumed to share a parent space with the chips, since only
                // localPosition is copied.
                gameS.chipHighlight.localPosition = transform.localPosition;
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            GetComponent<Image>().enabled = true;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            base.OnPointerClick(eventData);
            // Only a left click selects, and the base class click handling runs first for every
            // button.
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                SelectChip(chips);
            }
        }


        public void OnPointerExit(PointerEventData eventData)
        {
            // A selected chip keeps its image lit and its scale when the pointer leaves.
            if (!selected)
            {
                GetComponent<Image>().enabled = false;
                base.OnPointerExit(eventData);
                transform.localScale = new Vector3(1f, 1f, 1f);
            }
            else
            {
            }
        }

        public void SelectChip(int chip)
        {
            AudioManager.Instance.PlayMusic(AudioManager.Music.CHIPS);
            for (int i = 0, l = transform.parent.childCount; i < l; i++)
            {
                transform.parent.GetChild(i).transform.localScale = new Vector3(1f, 1f, 1f);
                if (transform.parent.GetChild(i).GetComponent<BetChip>())
                {
                    transform.parent.GetChild(i).GetComponent<BetChip>().selected = false;
                    transform.parent.GetChild(i).GetComponent<Image>().enabled = false;
                    // The loop requires each sibling BetChip to have at least one child, because
                    // both the cancel and the rotation use GetChild(0).
                    LeanTween.cancel(transform.parent.GetChild(i).transform.GetChild(0).gameObject);
                }
            }

            // One full turn takes 8 seconds, and the clamp loop type repeats it until SelectChip
            // runs again on any sibling and cancels it.
            LeanTween.rotateAroundLocal(transform.GetChild(0).gameObject, Vector3.back, 360, 8f).setLoopType(LeanTweenType.clamp);
            GetComponent<Image>().enabled = true;

            gameS.curChip = chip;
            transform.localScale = new Vector3(1f, 1f, 1f);

            selected = true;
        }
    }
}
