using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// TC1 ("GameTC"): the play buttons, the seat prefabs (number, stake, hover animator, input
/// field), the triple panels and their tabs under "RightPanel", the chips, the row and column group
/// buttons, the random-bet buttons, the score card's slots and the bonus sprites the power spin shows.
/// </summary>
static partial class Program
{
    static readonly int[] TC1Chips = { 10, 20, 50, 100, 500 };

    /// <summary>
    /// A play button as a scene holds it (an Image, a Button, an Animator), not a placeholder: the
    /// game asks the selected object whether it is an input field.
    /// </summary>
    static Button PlayButton(string name, Transform parent)
    {
        Button button = Add<Image>(name, parent).gameObject.AddComponent<Button>();
        button.gameObject.AddComponent<Animator>();
        return button;
    }

    /// <summary>
    /// A game's random-bet buttons, one a count of seats, named prefix + count.
    /// </summary>
    static Button[] RandomButtons(string prefix, Transform parent, params int[] counts)
    {
        return counts.Select(n => PlayButton(prefix + n, parent)).ToArray();
    }

    static partial void BuildTC1(TC1.Game game)
    {
        game.betBtn = PlayButton("betBtn", game.transform);
        game.clearBtn = PlayButton("clearBtn", game.transform);
        game.rebetBtn = PlayButton("rebetBtn", game.transform);
        game.infoBtn = PlayButton("infoBtn", game.transform);
        game.doubleUpBtn = PlayButton("doubleUpBtn", game.transform);
        foreach (GameObject prefab in new[] { game.singleBetSlotPrefab, game.doubleBetSlotPrefab, game.tripleBetSlotPrefab })
        {
            prefab.isPlaceholder = false;
            Add<Outline>("number", prefab.transform).gameObject.AddComponent<Text>();
            Add<Text>("stake", prefab.transform);
            Add<Animator>("hover", prefab.transform);
            Add<InputField>("input", prefab.transform);
            prefab.AddComponent<Image>();
            prefab.AddComponent<TC1.UISetup>();
        }

        TC1.tripleNumberPanelSwitch panels = Add<TC1.tripleNumberPanelSwitch>("RightPanel", game.transform);
        GameObject tabs = new GameObject("Panel");
        tabs.transform.SetParent(panels.transform);
        for (int tab = 0; tab < 10; tab++)
        {
            Add<Transform>("InnerFrame", Add<Transform>((tab * 100).ToString("D3") + "Pan", panels.transform));
            Add<Image>("tab" + (tab * 100).ToString("D3"), tabs.transform).gameObject.AddComponent<TC1.Tab>().gameObject.AddComponent<Button>();
        }
        game.rightPanel = game.tripleBetContainer = panels.gameObject;

        Transform chips = Add<Transform>("chips", game.transform);
        game.selectedChip = new GameObject[TC1Chips.Length];
        for (int i = 0; i < TC1Chips.Length; i++)
        {
            game.selectedChip[i] = new GameObject("chip" + TC1Chips[i]);
            game.selectedChip[i].transform.SetParent(chips);
            Add<Image>("face", game.selectedChip[i].transform);
            game.selectedChip[i].AddComponent<TC1.BetChip>().chips = TC1Chips[i];
        }

        // Row and column buttons: "row3" bets on 30..39, "col3" on 03..93; "trow3"/"tcol3" the same
        // in the open triple panel.
        for (int n = 0; n < 10; n++)
        {
            foreach (string name in new[] { "row", "col", "trow", "tcol" })
            {
                TC1.GroupBtnScript group = Add<TC1.GroupBtnScript>(name + n, game.transform);
                group.section = name[0] == 't' ? 3 : 2;
                group.row = name.EndsWith("row");
                group.number = n.ToString();
            }
        }

        // The random-bet buttons, one a count of Game's sec2RandBetChips and sec3RandBetChips:
        // "randL5".."randL75" on the doubles, "randR5".."randR100" on the open triple tab.
        game.secLeftRandom = RandomButtons("randL", game.transform, 5, 10, 15, 20, 25, 50, 75);
        game.secRightRandom = RandomButtons("randR", game.transform, 5, 10, 15, 20, 25, 50, 100);
        game.randSpritesEnabled = game.randSpritesDisabled = new Sprite[8];

        game.scoreCard.gamePlayHis = new Text[18];
        game.scoreCard.spinTime = new Text[6];
        for (int i = 0; i < 18; i++)
            game.scoreCard.gamePlayHis[i] = Add<Text>("his" + i, game.scoreCard.transform);
        for (int i = 0; i < 6; i++)
            game.scoreCard.spinTime[i] = Add<Text>("time" + i, game.scoreCard.transform);

        game.wheel.AddComponent<TC1.Wheel>().powerValSprite.bonusSprites = new Sprite[5];
        game.windialog2X.AddComponent<Windialog2X>().powerSpinImages.bonusSprites = new Sprite[5];
    }
}
