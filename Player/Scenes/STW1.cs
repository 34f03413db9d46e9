using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// STW1 ("GameSTW"): the play buttons, the seat prefab (label, stake, input field), the score
/// slots, the wheel's spinning child, and the sprites the highlight, the win dialog and the power
/// spin show.
/// </summary>
static partial class Program
{
    static partial void BuildSTW1(STW1.GameSpin game)
    {
        game.betBtn = PlayButton("betBtn", game.transform);
        game.clearBtn = PlayButton("clearBtn", game.transform);
        game.rebetBtn = PlayButton("rebetBtn", game.transform);
        game.infoBtn = PlayButton("infoBtn", game.transform);
        game.doubleUpBtn = PlayButton("doubleUpBtn", game.transform);
        game.removeBtn = PlayButton("removeBtn", game.transform);
        GameObject seat = game.singleBetSlotPrefab;
        seat.isPlaceholder = false;
        Add<Image>("bg", seat.transform);
        Add<Text>("label", seat.transform);
        Add<Text>("value", Add<Transform>("stake", seat.transform));
        Add<InputField>("input", seat.transform);
        seat.AddComponent<Image>();
        seat.AddComponent<Button>();
        seat.AddComponent<STW1.ButtonSTW>();

        game.gamePlayHis = new Text[10];
        for (int i = 0; i < 10; i++)
            game.gamePlayHis[i] = Add<Text>("his" + i, game.transform);

        STW1.WheelSTW wheel = game.wheel.AddComponent<STW1.WheelSTW>();
        wheel.powerValSprite.bonusSprites = new Sprite[5];
        Add<Animator>("spin", wheel.centerWheel.transform).gameObject.AddComponent<Image>();
        STW1.HighlightSTW highlight = game.highlight.AddComponent<STW1.HighlightSTW>();
        highlight.winNumbers = new Sprite[10];
        Add<Image>("number", highlight.winNumnerHighlight.transform);
        game.winDialog.AddComponent<STW1.WindialogSTW>().powerSpinImages = new Sprite[4];
    }
}
