using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// DC1's scene: the bet slot prefabs (stake, label, hover animator and typed-entry field, in the
/// child order BetButtonDC reads), the chip picker, the random-bet buttons, the history texts and
/// the 2X dialog's sprites.
/// </summary>
static partial class Program
{
    static partial void BuildDC1(DC1.GameDC game)
    {
        game.gameName = "DOUBLE CHANCE TIMER";
        SlotDC(game.singleBetSlotPrefab);
        SlotDC(game.doubleBetSlotPrefab);
        Transform chips = new GameObject("chips").transform;
        chips.SetParent(game.transform);
        DC1.BetChip chip = Add<DC1.BetChip>("chip10", chips);
        chip.chips = 10;
        game.selectedChip = new[] { chip.gameObject };
        // The random-bet buttons "randL5".."randL75", one a count of GameDC's sec2RandBetChips.
        game.secLeftRandom = RandomButtons("randL", game.transform, 5, 10, 15, 20, 25, 50, 75);
        game.randSpritesEnabled = game.randSpritesDisabled = new Sprite[8];
        game.gamePlayHis = TextsDC("gamePlayHis", 12, game.transform);
        game.spinTime = TextsDC("spinTime", 12, game.transform);
        // The 2X win dialog shows the power spin's sprite, bonusSprites[value - 1].
        game.windialog2X.AddComponent<Windialog2X>().powerSpinImages.bonusSprites = new[] { new Sprite { name = "1X" }, new Sprite { name = "2X" } };
    }

    static void SlotDC(GameObject slot)
    {
        slot.AddComponent<Image>();
        Add<Text>("stake", slot.transform).gameObject.AddComponent<Outline>();
        Add<Text>("label", slot.transform);
        Add<Animator>("hover", slot.transform);
        Add<InputField>("input", slot.transform);
        slot.AddComponent<DC1.BetButtonDC>();
    }

    static Text[] TextsDC(string name, int count, Transform parent)
    {
        Transform holder = new GameObject(name).transform;
        holder.SetParent(parent);
        Text[] texts = new Text[count];
        for (int i = 0; i < count; i++) texts[i] = Add<Text>(name + i, holder);
        return texts;
    }
}
