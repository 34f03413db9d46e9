/*
 * Deals the cards of GameAB: the round's house card, and the result card on the andar or the
 * bahar side. A card is a suit digit (0 heart, 1 spade, 2 diamond, 3 club) and a rank counted
 * from 0 (0 = A, 12 = K), as the score card and the history rows read it; its face comes from
 * GameAB's sprite array of that suit.
 */
namespace ABC2
{
    using System.Collections;
    using UnityEngine;

    public class CardDealer : MonoBehaviour
    {
        public CardAB houseCardView;
        public CardAB andarCard;
        public CardAB baharCard;
        public GameObject dealer;
        public GameObject spinner;

        IEnumerator dealing;

        GameAB gameS
        {
            get
            {
                return GetComponentInParent<GameAB>();
            }
        }

        public void ShowSpinnerAnim(bool enable)
        {
            spinner.SetActive(enable);
        }

        public void EnableDealer(bool enable)
        {
            dealer.SetActive(enable);
        }

        /// <summary>
        /// Stops a deal in progress and hides every card face down.
        /// </summary>
        public void ResetCards()
        {
            if (dealing != null)
                StopCoroutine(dealing);
            foreach (CardAB card in new CardAB[] { houseCardView, andarCard, baharCard })
            {
                card.FlipCard(false);
                card.ShowCard(false);
            }
        }

        /// <summary>
        /// houseCard is the suit digit, then a one- or two-digit rank: "312" is the king of clubs.
        /// </summary>
        public void DealHouseCard(string houseCard)
        {
            int suit = int.Parse(houseCard.Substring(0, 1));
            int rank = int.Parse(houseCard.Substring(1));
            OpenCard(houseCardView, suit, rank);
            gameS.PlayMusic(GameUtil.Music.HOUSE_CARD);
        }

        /// <summary>
        /// The first round opens with the house card (its suit and rank, as GameAB splits it) and
        /// both sides face down.
        /// </summary>
        public void DealRoundOneCards(int outer, int third)
        {
            OpenCard(houseCardView, outer, third);
            andarCard.FlipCard(false);
            andarCard.ShowCard(true);
            baharCard.FlipCard(false);
            baharCard.ShowCard(true);
        }

        /// <summary>
        /// outer is the side ("0" andar, any other bahar), third the suit digit and row the rank of
        /// the result card. The card goes face down to its side and opens after two seconds,
        /// well within the six seconds GameAB waits before showing the win.
        /// </summary>
        public void StartDealing(string outer, int third, int row, bool won, bool round1)
        {
            if (dealing != null)
                StopCoroutine(dealing);
            dealing = Deal(outer == "0", third, row);
            StartCoroutine(dealing);
        }

        IEnumerator Deal(bool andar, int suit, int rank)
        {
            CardAB card = andar ? andarCard : baharCard;
            EnableDealer(true);
            ShowSpinnerAnim(true);
            gameS.audioManager.StartWheelSpin();
            card.FlipCard(false);
            card.ShowCard(true);
            yield return new WaitForSeconds(2f);
            ShowSpinnerAnim(false);
            OpenCard(card, suit, rank);
            gameS.PlayMusic(andar ? GameUtil.Music.ANDAR : GameUtil.Music.BAHAR);
        }

        void OpenCard(CardAB card, int suit, int rank)
        {
            Sprite[] faces = null;
            CardSuite cardSuite = CardSuite.Heart;
            switch (suit)
            {
                case 0: faces = gameS.heartSprites; cardSuite = CardSuite.Heart; break;
                case 1: faces = gameS.spadeSprites; cardSuite = CardSuite.Spade; break;
                case 2: faces = gameS.diamondSprites; cardSuite = CardSuite.Diamond; break;
                case 3: faces = gameS.clubSprites; cardSuite = CardSuite.Club; break;
            }
            card.UpdateCardData(faces[rank], cardSuite, (CardValue)rank);
            card.ShowCard(true);
            card.FlipCard(true);
        }
    }
}
