using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static partial class Program
{
    /// <summary>
    /// ABC2 (room ABSS1): the andar and bahar spots "0" and "1" of the round panel, which no code
    /// lists, so they fill the game's betButtons; group spots named by their type (they register
    /// themselves); and what both andar bahar timers hold (BuildAB).
    /// </summary>
    static partial void BuildABC2(ABC2.GameAB game)
    {
        game.round1.andarButton = SpotABC2(game.round1.transform, "0");
        game.round1.baharButton = SpotABC2(game.round1.transform, "1");
        game.betButtons = new List<ABC2.BetButtonAB> { game.round1.andarButton, game.round1.baharButton };
        foreach (string type in new[] { "HEART", "SPADE", "DIAMOND", "CLUB", "RED", "BLACK", "FH", "SEVEN", "SH" })
        {
            // Child 1 holds the amount (GroupButtonAB.Clear and valueUpdates).
            GameObject spot = NodeAB(type, game.transform);
            Add<Image>("glow", spot.transform);
            Add<Text>("amount", NodeAB("chip", spot.transform).transform);
            spot.AddComponent<ABC2.GroupButtonAB>()._groupBetTypes = (ABC2.GroupButtonAB.GroupBetType)Enum.Parse(typeof(ABC2.GroupButtonAB.GroupBetType), type);
        }
        BuildAB(game);
    }

    /// <summary>
    /// The chip tray, the dealer's three cards, the card faces of each suit, the power-spin images
    /// and the score card's ten history slots.
    /// </summary>
    static void BuildAB(ABC2.GameAB game)
    {
        Transform tray = NodeAB("chips", game.transform).transform;
        game.selectedChip = new[] { 10, 50, 100, 500, 1000 }.Select(value =>
        {
            // Child 0 is the face that spins when the chip is chosen.
            GameObject chip = NodeAB("chip" + value, tray);
            chip.AddComponent<Image>();
            Add<Image>("face", chip.transform);
            chip.AddComponent<ABC2.BetChipAB>().chips = value;
            return chip;
        }).ToArray();
        game.selectedChipSprites = SpritesAB("chip", game.selectedChip.Length);

        // Three cards: a field of a script type would otherwise share one live instance.
        game.cardDealer.houseCardView = CardABC2(game.cardDealer.transform, "houseCard");
        game.cardDealer.andarCard = CardABC2(game.cardDealer.transform, "andarCard");
        game.cardDealer.baharCard = CardABC2(game.cardDealer.transform, "baharCard");
        game.heartSprites = SpritesAB("H", 13);
        game.spadeSprites = SpritesAB("S", 13);
        game.diamondSprites = SpritesAB("D", 13);
        game.clubSprites = SpritesAB("C", 13);
        game.powerSpinImg = SpritesAB("x", 5);
        game.scoreCard.gamePlayHis = Enumerable.Range(0, 10).Select(i =>
        {
            // Children: card image, side, draw time, power-spin image.
            Transform slot = NodeAB("his" + i, game.scoreCard.transform).transform;
            Add<Image>("card", slot);
            Add<Text>("side", slot);
            Add<Text>("time", slot);
            Add<Image>("bonus", slot);
            return slot;
        }).ToArray();
    }

    /// <summary>
    /// A BetButtonAB named and seated as seat, whose child 0 holds the chip image and the amount.
    /// </summary>
    static ABC2.BetButtonAB SpotABC2(Transform parent, string seat)
    {
        GameObject spot = NodeAB(seat, parent);
        Transform chip = NodeAB("chip", spot.transform).transform;
        Add<Image>("image", chip);
        Add<Text>("amount", chip);
        ABC2.BetButtonAB button = spot.AddComponent<ABC2.BetButtonAB>();
        button.seat = seat;
        return button;
    }

    static ABC2.CardAB CardABC2(Transform parent, string name)
    {
        GameObject card = NodeAB(name, parent);
        card.AddComponent<Image>();
        card.AddComponent<CanvasGroup>();
        return card.AddComponent<ABC2.CardAB>();
    }

    static GameObject NodeAB(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        return go;
    }

    static Sprite[] SpritesAB(string prefix, int count)
    {
        return Enumerable.Range(0, count).Select(i => new Sprite { name = prefix + i }).ToArray();
    }
}
