using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The 16-card scene (GameSC): seats "00".."33" (rank A, J, Q, K, then suit H, S, D, C) under the
/// bet button container, each with its card (child 1) for the win animation; the row groups (one suit
/// over the ranks: AH, AS, AD, AC) and column groups (one rank over the suits: AA, AJ, AQ, AK); the
/// chip row; the random-bet buttons; the score card's slots. The name (printed on tickets) and the
/// room id mark ("SC", the 16-card mark GameFC writes as literals) are the scene's.
/// </summary>
static partial class Program
{
    static partial void BuildSC1(SC1.GameSC game)
    {
        game.gameName = "16 CARDS TIMER";
        game.gameIDMark = "SC";
        CardBoard.Build(game, new[] { "A", "J", "Q", "K" });
    }

    /// <summary>
    /// The board of a card game with these ranks over the four suits (GameSC and its 24- and 20-card
    /// subclasses).
    /// </summary>
    static class CardBoard
    {
        static readonly int[] CardChips = { 10, 20, 50, 100, 500, 1000 };
        static readonly string[] SuitNames = { "H", "S", "D", "C" };

        internal static void Build(SC1.GameSC game, string[] ranks)
        {
            game.betButton = new SC1.Button_SC[ranks.Length * 4];
            for (int r = 0; r < ranks.Length; r++)
                for (int s = 0; s < 4; s++)
                {
                    GameObject seat = Placeholder(r + "" + s, game.betBtnContainer);
                    Placeholder("bg", seat.transform).AddComponent<Outline>();
                    GameObject card = Placeholder("card", seat.transform);
                    card.AddComponent<Animator>();
                    card.AddComponent<SC1.BtnSpriteChange_SC>();
                    game.betButton[r * 4 + s] = seat.AddComponent<SC1.Button_SC>();
                }

            Transform groups = Placeholder("groups", game.transform).transform;
            game.rowButton = new SC1.GroupBtn_SC[4];
            for (int s = 0; s < 4; s++)
            {
                string[] seats = new string[ranks.Length];
                for (int r = 0; r < ranks.Length; r++) seats[r] = r + "" + s;
                game.rowButton[s] = Group("A" + SuitNames[s], groups, true, s, seats);
            }
            game.columnButton = new SC1.GroupBtn_SC[ranks.Length];
            for (int r = 0; r < ranks.Length; r++)
                game.columnButton[r] = Group("A" + ranks[r], groups, false, r, new[] { r + "0", r + "1", r + "2", r + "3" });

            HR1.BetChip_TZ[] chips = new HR1.BetChip_TZ[CardChips.Length];
            for (int i = 0; i < chips.Length; i++)
            {
                GameObject chip = Placeholder("chip" + CardChips[i], game.betChipsController.transform);
                chip.AddComponent<Button>();
                chips[i] = chip.AddComponent<SC1.BetChip_SC>();
                chips[i].chipValue = CardChips[i];
            }
            game.betChipsController.betChips = chips;

            // The random-bet buttons "rand4".."rand10", one a count of GameSC's randomBetValues.
            game.randButton = RandomButtons("rand", game.transform, 4, 6, 8, 10);

            game.scoreCard.rankNames = ranks;
            game.scoreCard.gamehistoryObjs = new Transform[10];
            for (int i = 0; i < 10; i++)
                game.scoreCard.gamehistoryObjs[i] = Placeholder("slot" + i, game.scoreCard.transform).transform;
        }

        static SC1.GroupBtn_SC Group(string name, Transform parent, bool row, int tab, string[] seats)
        {
            SC1.GroupBtn_SC group = Placeholder(name, parent).AddComponent<SC1.GroupBtn_SC>();
            group.row = row;
            group.tab = tab;
            group.ConnectButtons = seats;
            return group;
        }

        static GameObject Placeholder(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent);
            go.isPlaceholder = true;
            return go;
        }
    }
}
