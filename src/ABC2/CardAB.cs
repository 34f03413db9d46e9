/*
 * A card view that stores its suit, value and face sprite and shows either the face or the back.
 * UpdateCardData only records data, so the screen does not change until FlipCard(true) swaps in
 * the stored face. ShowCard hides or reveals the card through its CanvasGroup.
 */
namespace ABC2
{
    using UnityEngine;
    using UnityEngine.UI;

    public class CardAB : MonoBehaviour
    {
        public bool isOpen;
        public CardSuite cardSuite;
        public CardValue cardValue;
        public Sprite backSprite;
        public Sprite currentSprite;

        public void UpdateCardData(Sprite cSprite, CardSuite cardS, CardValue cardV)
        {
            cardSuite = cardS;
            cardValue = cardV;
            currentSprite = cSprite;
        }

        /// <summary>
        /// A hidden card also stops blocking raycasts and taking input, so it cannot catch clicks
        /// meant for what lies beneath. The object must carry a CanvasGroup.
        /// </summary>
        public void ShowCard(bool show)
        {
            if (show)
            {
                GetComponent<CanvasGroup>().alpha = 1;
                GetComponent<CanvasGroup>().blocksRaycasts = true;
                GetComponent<CanvasGroup>().interactable = true;
            }
            else
            {
                GetComponent<CanvasGroup>().alpha = 0;
                GetComponent<CanvasGroup>().blocksRaycasts = false;
                GetComponent<CanvasGroup>().interactable = false;
            }
        }

        internal void FlipCard(bool openState)
        {
            GetComponent<Image>().sprite = openState ? this.currentSprite : this.backSprite;
        }
    }
}
