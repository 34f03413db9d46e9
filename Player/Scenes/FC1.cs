using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using FC1;

/// <summary>
/// FC1 ("52 CARDS TIMER", scene GameFC): the game builds its 52 seats from its button prefab (the
/// scene stand-in gives the prefab its parts); the suit sprites, the chip row, the random-bet
/// buttons and a few score card slots are set here.
/// </summary>
static partial class Program
{
    static partial void BuildFC1(GameFC game)
    {
        game.gameName = "52 CARDS TIMER";
        game.gameIDMark = "FC";
        game.suiteSprites = "HSDC".Select(s => new Sprite { name = s.ToString() }).ToArray();
        game.CardSuiteI = game.suiteSprites;
        game.betChipsController.betChips = new[] { 10, 20, 50, 100, 500 }.Select(v =>
        {
            HR1.BetChip_TZ chip = Add<Image>("chip" + v, game.betChipsController.transform).gameObject.AddComponent<HR1.BetChip_TZ>();
            chip.chipValue = v;
            Add<Image>("spin", chip.transform);
            return chip;
        }).ToArray();
        // The random-bet buttons "rand5".."rand20", one a count of GameFC's randomBetValues.
        game.randButton = RandomButtons("rand", game.transform, 5, 10, 15, 20);
        game.scoreCard.gamehistoryObjs = Enumerable.Range(1, 5).Select(i =>
        {
            Transform slot = Add<Image>("slot" + i, game.scoreCard.transform).transform;
            Add<Image>("suit", slot);
            Add<Text>("rank", slot);
            Add<Text>("time", slot);
            return slot;
        }).ToArray();
    }
}
