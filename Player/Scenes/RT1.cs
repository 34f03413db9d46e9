using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene "GameR" of RT1 (American roulette, room RT5): the table's cells, each holding a seat
/// button "0".."36" or "37" (00) and its input field, the chip marker prefab, the chip tray, the
/// past draws and the bonus reel's stops.
/// </summary>
static partial class Program
{
    static readonly int[] RouletteRed = { 1, 3, 5, 7, 9, 12, 14, 16, 18, 19, 21, 23, 25, 27, 30, 32, 34, 36 };

    static partial void BuildRT1(RT1.GameR game)
    {
        // Saved inactive: the seats start once UIManager has the game and shows it.
        game.gameObject.SetActive(false);

        // Real buttons: GetComponent on a placeholder would add the InputField that Update asks
        // the selected object for.
        Button PlayButton(string name, Transform parent)
        {
            Button button = Add<Button>(name, parent);
            button.gameObject.AddComponent<Image>();
            return button;
        }
        game.clearBtn = PlayButton("clearBtn", game.transform);
        game.rebetBtn = PlayButton("rebetBtn", game.transform);
        game.doubleUpBtn = PlayButton("doubleUpBtn", game.transform);
        game.infoBtn = PlayButton("infoBtn", game.transform);
        game.muteBtn = PlayButton("muteBtn", game.transform);
        game.betButton = PlayButton("betButton", game.transform);

        GameObject prefab = new GameObject("betChipPrefab");
        prefab.SetActive(false);
        prefab.AddComponent<Image>();
        Add<Text>("value", prefab.transform);
        Text label = Add<Text>("text", Add<Image>("label", prefab.transform).transform);
        prefab.AddComponent<RT1.ChipVPrefab>().chipHighLightTxt = label;
        game.betChipPrefab = prefab;

        Transform table = new GameObject("table").transform;
        table.SetParent(game.transform);
        for (int n = 0; n <= 37; n++)
        {
            Transform cell = Add<Image>("cell " + n, table).transform;
            Button button = Add<Button>(n.ToString(), cell);
            Add<Image>("bg", button.transform);
            Add<InputField>("input", cell);
            RT1.BetButton seat = button.gameObject.AddComponent<RT1.BetButton>();
            seat.red = RouletteRed.Contains(n);
            seat.chipV = null; // made from betChipPrefab in Start
        }

        Transform chips = new GameObject("chips").transform;
        chips.SetParent(game.transform);
        int[] values = { 10, 20, 50, 100, 500, 1000 };
        game.selectedChip = values.Select(v =>
        {
            RT1.BetChip chip = Add<Image>("chip" + v, chips).gameObject.AddComponent<RT1.BetChip>();
            chip.chips = v;
            return chip.gameObject;
        }).ToArray();
        game.selectChipsSprites = values.Select(v => new Sprite { name = "chip" + v }).ToArray();

        game.gamePlayHis = TextsDC("gamePlayHis", 10, game.transform);
        game.bonusSlot.pos = new[] { 0, -100, -200, -300, -400 };
        game.windialog2X.GetComponent<Windialog2X>().powerSpinImages.bonusSprites = Enumerable.Range(1, 5).Select(x => new Sprite { name = x + "X" }).ToArray();
        if (AudioManager.Instance.numberClips.Length < 38)
            AudioManager.Instance.numberClips = Enumerable.Range(0, 38).Select(n => new AudioClip { name = "number" + n }).ToArray();
    }
}
