using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public GameObject AlertBox;
    public Text AlertMsg;
    public Sprite newSprite;

    /// <summary>
    /// Chip values, in ascending order.
    /// </summary>
    public int[] chips = new int[] { 2, 5, 10, 20, 30, 40, 50, 100 };
    // Start is called before the first frame update
    void Start()
    {
        AlertBox.SetActive(false);
    }
    public void closeGameRequest()
    {
        Exit();
    }

    public void closeGO(GameObject other)
    {
        other.SetActive(false);
    }
    /// <summary>
    /// On the login screen: logs out, clears the game, removes listeners, closes the connection and
    /// quits. On any other screen it only sends the logout request and the app keeps running.
    /// </summary>
    public void Exit()
    {
        AlertBox.SetActive(false);
        if (UIManager.Instance.login.gameObject.activeSelf)
        {
            Aptitude.SFSConnect.Instance.SendLogoutRequest();
            UIManager.Instance.ClearGame();
            Aptitude.GameController.Instance.RemoveListener();
            Aptitude.SFSConnect.Instance.OnApplicationQuit();
            Application.Quit();
        }
        else
        {
            Aptitude.SFSConnect.Instance.SendLogoutRequest();
        }
    }
}
