using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Fills a win dialog with the base and total win for a multiplied spin, and shows, hides and
/// rescales it.
/// </summary>
public class Windialog2X : MonoBehaviour
{
    public Text winAmout;
    public Text totalWinAmout;
    public Image powerSpinImage;
    public BonusSprites powerSpinImages;

    public void SetWinData(float winChips, int powerSpin)
    {
        Debug.Log(winChips +" winchips");
        // Only multipliers above 1 change the texts; e.g. winChips 300 with powerSpin 3 shows 100
        // and 300 and picks sprite index 2.
        if (powerSpin > 1)
        {
            winAmout.text = (winChips/powerSpin).ToString();
            totalWinAmout.text = winChips.ToString();
            powerSpinImage.sprite = powerSpinImages.bonusSprites[powerSpin == 0 ? 0 : (powerSpin-1)];
        }

    }

    public void DisableDia()
    {
        gameObject.SetActive(false);
        // Restores the default scale after hiding, so the next showing starts at size 1.
        Resize();
    }
    public void EnableDialog(bool enable)
    {
        gameObject.SetActive(enable);
    }

    public void Resize()
    {
        gameObject.transform.localScale = new Vector3(1,1,1);
    }
}
