using System;
using UnityEngine;

namespace ABC2
{
    /// <summary>
    /// Deals the house card and the andar and bahar cards of GameAB.
    /// </summary>
    public class CardDealer : MonoBehaviour
    {
        public void ShowSpinnerAnim(bool enable)
        {
            throw new NotImplementedException("Game ABC2 (\"ANDAR BAHAR CLASSIC TIMER\", room ABSS1) plays its rounds from the start");
        }

        public void EnableDealer(bool enable)
        {
            throw new NotImplementedException("Game ABC2 (\"ANDAR BAHAR CLASSIC TIMER\", room ABSS1) plays its rounds from the start");
        }

        public void ResetCards()
        {
            throw new NotImplementedException("Game ABC2 (\"ANDAR BAHAR CLASSIC TIMER\", room ABSS1) plays its rounds from the start");
        }

        public void DealHouseCard(string houseCard)
        {
            throw new NotImplementedException("Game ABC2 (\"ANDAR BAHAR CLASSIC TIMER\", room ABSS1) plays its rounds from the start");
        }

        public void DealRoundOneCards(int outer, int third)
        {
            throw new NotImplementedException("Game ABC2 (\"ANDAR BAHAR CLASSIC TIMER\", room ABSS1) plays its rounds from the start");
        }

        public void StartDealing(string outer, int third, int row, bool won, bool round1)
        {
            throw new NotImplementedException("Game ABC2 (\"ANDAR BAHAR CLASSIC TIMER\", room ABSS1) plays its rounds from the start");
        }
    }
}
