using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// AB1's scene: the bet slot prefabs (win marker, number, stake and typed-entry field, in the child
/// order BetButtonAB reads), the chip picker, the play and random-bet buttons, the row and column
/// group buttons "0".."9", the ten history rows and the power spin sprites of the history and the
/// 2X dialog.
/// </summary>
static partial class Program
{
    static partial void BuildAB1(AB1.GameAB game)
    {
        game.gameName = "DOUBLE CHANCE TIMER (AB1)";
        foreach (GameObject slot in new[] { game.andarBetSlotPrefab, game.baharBetSlotPrefab, game.doubleBetSlotPrefabR, game.doubleBetSlotPrefabG })
            SlotAB(slot);
        Transform chips = new GameObject("chips").transform;
        chips.SetParent(game.transform);
        AB1.BetChipAB chip = Add<AB1.BetChipAB>("chip10", chips);
        chip.chips = 10;
        game.selectedChip = new[] { chip.gameObject };
        game.clearBtn = PlayButton("clearBtn", game.transform);
        game.rebetBtn = PlayButton("rebetBtn", game.transform);
        game.infoBtn = PlayButton("infoBtn", game.transform);
        game.doubleUpBtn = PlayButton("doubleUpBtn", game.transform);
        game.tripleUpBtn = PlayButton("tripleUpBtn", game.transform);
        game.betBtn = PlayButton("betBtn", game.transform);
        // The random-bet buttons "randL5".."randL75", one a count of GameAB's sec2RandBetChips.
        game.secLeftRandom = RandomButtons("randL", game.transform, 5, 10, 15, 20, 25, 50, 75);
        game.randSpritesEnabled = game.randSpritesDisabled = new Sprite[8];
        foreach (string line in new[] { "rows", "columns" })
        {
            Transform holder = new GameObject(line).transform;
            holder.SetParent(game.transform);
            for (int i = 0; i < 10; i++)
                Add<AB1.GroupBtnAB>(i.ToString(), holder).row = line == "rows";
        }
        Transform history = new GameObject("history").transform;
        history.SetParent(game.transform);
        game.gamePlayHis = new Transform[10];
        for (int i = 0; i < 10; i++)
        {
            // A row: first digit, second digit, number, power spin image, time (placeholders).
            game.gamePlayHis[i] = new GameObject("row" + i).transform;
            game.gamePlayHis[i].SetParent(history);
            game.gamePlayHis[i].gameObject.isPlaceholder = true;
        }
        Sprite[] bonus = { new Sprite { name = "1X" }, new Sprite { name = "2X" } };
        game.powerSpinImg.bonusSprites = bonus;
        game.windialog2X.AddComponent<Windialog2X>().powerSpinImages.bonusSprites = bonus;
    }

    static void SlotAB(GameObject slot)
    {
        slot.AddComponent<Image>();
        slot.AddComponent<Animator>();
        Add<Transform>("marker", Add<Transform>("win", slot.transform));
        Add<Text>("number", slot.transform).gameObject.AddComponent<Outline>();
        Add<Text>("stake", slot.transform);
        Add<InputField>("input", slot.transform);
        slot.AddComponent<AB1.BetButtonAB>();
    }
}
