/*
 * Shows the rules panel that matches the device type in UIManager, passing the game ID and rules
 * sprite on to it. Both child panels are hidden first, so at most one is visible after each call.
 */
using UnityEngine;

public class InfoPanelContainer : MonoBehaviour
{
    public InfoPanel printerPanel;
    public InfoPanelNormal normalPanel;

    void Start()
    {
        printerPanel.gameObject.SetActive(false);
        normalPanel.gameObject.SetActive(false);
    }

    internal void EnablePanelContainer()
    {
        gameObject.SetActive(true);
        normalPanel.gameObject.SetActive(false);
        printerPanel.gameObject.SetActive(false);
    }

    internal void EnablePanel(bool v, string currentID = "", Sprite rulesSprite = null)
    {
        // When v is false the whole container is hidden. A device type other than NORMAL or PRINT
        // leaves the container visible with both panels hidden.
        gameObject.SetActive(v);
        normalPanel.gameObject.SetActive(false);
        printerPanel.gameObject.SetActive(false);
        if (v)
        {
            switch (UIManager.Instance.deviceType)
            {
                case GameUtil.GameDeviceType.NORMAL:
                    normalPanel.EnablePanel(true, currentID, rulesSprite);
                    break;
                case GameUtil.GameDeviceType.PRINT:
                    printerPanel.EnablePanel(true, currentID, rulesSprite);
                    break;
            }
        }
    }
}
