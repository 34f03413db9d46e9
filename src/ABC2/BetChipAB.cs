/*
 * A selectable chip in the chip tray. Hovering enlarges an unselected chip, and a left click makes
 * its value the current stake in GameAB.curChip. Selection first resets every chip in
 * GameAB.selectedChip, clearing their selected flag, scale and spin, so among those chips only the
 * clicked one stays marked.
 */
namespace ABC2
{
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;

    public class BetChipAB : MonoBehaviour, IPointerEnterHandler,IPointerExitHandler,IPointerClickHandler
    {
        public int chips;
        public Transform dummyChipHighliht;

        GameAB gameS
        {
            get
            {
                return GetComponentInParent<GameAB>();
            }
        }


        /// <summary>
        /// Guards the hover handlers so they leave a selected chip's scale alone.
        /// </summary>
        public bool selected { get; set; }

        void Start()
        {

        }

        void Update()
        {
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (!selected)
            {

                transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
            }

        }

        public void OnPointerClick (PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                SelectChip(chips);
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (!selected)
            {
                transform.localScale = new Vector3(1f, 1f, 1f);
            }
            else
            {
            }
        }

        /// <summary>
        /// The shared chipHighLight marks the choice when GameAB.showChiphighlight is set;
        /// otherwise the chip itself stays at 110% scale. Child 0 then starts a 360-degree spin
        /// over 8 seconds, which the reset loop cancels on the next selection.
        /// </summary>
        public void SelectChip(int chip)
        {
            gameS.PlayMusic(GameUtil.Music.CHIPS);
            int chipCnt = transform.parent.childCount;

            foreach (GameObject obj in gameS.selectedChip)
            {
                obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                if (obj.GetComponent<BetChipAB>())
                {
                    obj.GetComponent<BetChipAB>().selected = false;
                    obj.GetComponent<Image>().enabled = true;
                    LeanTween.cancel(obj.transform.GetChild(0).gameObject);
                }
            }
            if (gameS.showChiphighlight)
            {
                gameS.chipHighLight.SetActive(true);
                gameS.chipHighLight.transform.position = transform.position;
            }
            else
            {
                gameS.chipHighLight.SetActive(false);
                transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
            }


            gameS.curChip = chip;
            selected = true;
            LeanTween.rotateAroundLocal(transform.GetChild(0).gameObject, Vector3.back, 360, 8).setLoopType(LeanTweenType.animationCurve);
        }
    }
}
