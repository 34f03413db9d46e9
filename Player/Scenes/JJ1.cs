using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// JJ1's scene ("GameJJ"): twelve seats named rank then suit ("00" = JH ... "23" = KC), the suit
/// rows (AH, AS, AD, AC: three seats each) and the rank columns (AJ, AQ, AK: four seats each), the
/// chips, the random-bet buttons, the history rows, the two wheels (outer: 3 ranks, mid: 4 suits)
/// and the card sprites of the result.
/// </summary>
static partial class Program
{
    static partial void BuildJJ1(JJ1.GameJoker game)
    {
        game.gameName = "LUCKY CARD TIMER";
        Transform chips = Placeholder("chips", game.transform).transform;
        game.selectedChip = new[] { 10, 50, 100, 500, 1000 }.Select(value =>
        {
            JJ1.BetChip chip = Placeholder("chip" + value, chips).AddComponent<JJ1.BetChip>();
            chip.chips = value;
            return chip.gameObject;
        }).ToArray();

        for (int rank = 0; rank < 3; rank++)
            for (int suit = 0; suit < 4; suit++)
                Placeholder(rank + "" + suit, game.betButtonContainer).AddComponent<JJ1.ButtonJJ>();
        string suits = "HSDC", ranks = "JQK";
        for (int suit = 0; suit < 4; suit++)
            GroupJJ(game.rowButtonPanel, "A" + suits[suit], true, suit, Enumerable.Range(0, 3).Select(rank => rank + "" + suit));
        for (int rank = 0; rank < 3; rank++)
            GroupJJ(game.columnButtonPanel, "A" + ranks[rank], false, rank, Enumerable.Range(0, 4).Select(suit => rank + "" + suit));

        // The random-bet buttons "rand4".."rand10", one a count of GameJoker's randomBetValues.
        game.randomButtons = RandomButtons("rand", game.transform, 4, 6, 8, 10);
        // The table's past draws: each row's card (rank and suit images) with its time, and its
        // power spin image.
        Transform history = Placeholder("history", game.transform).transform;
        game.gamePlayHis = Enumerable.Range(0, 10).Select(i => Placeholder("row" + i, history).transform).ToArray();

        game.wheel.transform.Find("outerWheel").gameObject.AddComponent<SpinWheelnew>().stops = 3;
        game.wheel.transform.Find("midWheel").gameObject.AddComponent<SpinWheelnew>().stops = 4;
        game.CardValueI = Sprites("J", "Q", "K");
        game.CardSuiteI = Sprites("H", "S", "D", "C");
        game.powerValSprite.bonusSprites = game.wheel.GetComponent<JJ1.WheelJJ>().powerValSprite.bonusSprites = Sprites("1x", "2x");
        game.windialog2X.GetComponent<Windialog2X>().powerSpinImages.bonusSprites = Sprites("1x", "2x");
        // The scene holds the game inactive until UIManager has taken it as its game and called
        // InitGame (UIManager.WaitForSceneLoad): the group buttons find the game through it in Start.
        game.gameObject.SetActive(false);

        // A child that the scene stand-in fills as the game asks (children, components).
        static GameObject Placeholder(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            go.isPlaceholder = true;
            go.transform.SetParent(parent);
            return go;
        }

        static void GroupJJ(Transform panel, string name, bool row, int tab, IEnumerable<string> seats)
        {
            JJ1.GroupButtonJJ group = Placeholder(name, panel).AddComponent<JJ1.GroupButtonJJ>();
            group.row = row;
            group.tab = tab;
            group.ConnectButtons = seats.ToArray();
        }

        static Sprite[] Sprites(params string[] names)
        {
            return names.Select(n => new Sprite { name = n }).ToArray();
        }
    }
}
