using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene "RK1" (LC12_2, RASHI TIMER, room STW12_2): twelve seats named "1" to "12" (GameRK
/// finds a seat by its name), the chip tray, the random-bet buttons, the wheel's twelve slots and
/// the sprites the result and the history read by number - 1. The game root is saved inactive, so
/// the seats register themselves in Start after InitGame has emptied the list.
/// </summary>
static partial class Program
{
    static partial void BuildLC12_2(RK1.GameRK game)
    {
        game.gameName = "RASHI TIMER";
        game.gameIDMark = "RK";
        Transform seats = new GameObject("seats").transform;
        seats.SetParent(game.transform);
        game.betButtonsList = Enumerable.Range(1, 12).Select(n =>
        {
            Button seat = Add<Button>(n.ToString(), seats);
            seat.gameObject.AddComponent<RK1.Button_RK>();
            return seat;
        }).ToArray();
        game.betChipsController.betChips = new[] { 10, 20, 50, 100, 500 }.Select(v =>
        {
            RK1.BetChip_RK chip = Add<RK1.BetChip_RK>("chip" + v, game.betChipsController.transform);
            chip.chipValue = v;
            return chip;
        }).ToArray();

        // The random-bet buttons "rand4".."rand10", each holding how many seats it stakes: the
        // counts of JJ1's twelve-seat board.
        game.randomButton = new[] { 4, 6, 8, 10 }.Select(n =>
        {
            Button button = PlayButton("rand" + n, game.transform);
            button.gameObject.AddComponent<RK1.RandomButton_RK>().totalButtons = n;
            return button;
        }).ToArray();

        RK1.Wheel_RK wheel = game.wheelController.outerWheel;
        wheel.prize = Enumerable.Range(1, 12).ToList();
        wheel.gameItemNumber = Enumerable.Range(0, 12).ToArray();
        wheel.animationCurves.Add(new AnimationCurve());
        wheel.randomTime = 2;
        wheel.swNum = 1;
        Sprite[] rashis = Enumerable.Range(1, 12).Select(n => new Sprite { name = "rashi" + n }).ToArray();
        game.wheelController.highlight.numbers = rashis;
        game.scoreCard.icons = rashis;
        Sprite[] bonus = Enumerable.Range(1, 3).Select(n => new Sprite { name = "bonus" + n }).ToArray();
        game.scoreCard.bonusImages.bonusSprites = bonus;
        game.wheelController.bonusValSprite.bonusSprites = bonus;
        game.scoreCard.gamehistoryObjs = Enumerable.Range(0, 5).Select(i =>
        {
            Image slot = Add<Image>("history" + i, game.scoreCard.transform);
            slot.gameObject.isPlaceholder = true;
            return slot.transform;
        }).ToArray();
        game.gameObject.SetActive(false);
    }
}
