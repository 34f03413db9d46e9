using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the info panel's summary tab. The result comes as text (andar bahar results or the
/// plain lucky number) or as a sprite (card and rashi results); both are empty for the current spin.
/// </summary>
public class GameSummaryItem : MonoBehaviour
{
    public Text gameNameTxt;
    public Text gameIDTxt;
    public Text ticketIDTxt;
    public Text playTxt;
    public Text winTxt;
    public Text endPTxt;
    public Text resultTxt;
    public Image resultImg;
    public Text ticketTimeTxt;

    public void UpdateData(GameUtil.GameHistory row, string result, Sprite resultSprite)
    {
        gameNameTxt.text = row.gameName;
        gameIDTxt.text = row.gameId;
        // Tickets exist only on printer devices; other rows carry id 0.
        ticketIDTxt.text = row.ticketId != 0 ? row.ticketId.ToString() : string.Empty;
        playTxt.text = row.playedChips.ToString();
        winTxt.text = row.winChips.ToString();
        endPTxt.text = (row.playedChips - row.winChips).ToString();
        resultTxt.text = result;
        resultImg.sprite = resultSprite;
        resultImg.gameObject.SetActive(resultSprite != null);
        ticketTimeTxt.text = row.ticketTime;
    }
}
