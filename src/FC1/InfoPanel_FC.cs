using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using SFSLitJson;
using Aptitude;
using GameUtil;

namespace FC1
{
  /// <summary>
  /// GameFC's own info panel (used when infoPanelType is UNIQUE): the player's history of the game
  /// today, one row a draw (game id with gameIDMark, result, played, won) and the totals.
  /// </summary>
  public class InfoPanel_FC : MonoBehaviour
  {
    public Button closeBtn;
    public GameObject gameHistoryCont;
    public GameObject historyloadingpanel;
    public GameObject historyPrefab;
    public Text playTotalT, wonTotalT;

    /// <summary>
    /// Looked up on every access, so a GameFC must sit on this object or an ancestor.
    /// </summary>
    GameFC gameS { get { return GetComponentInParent<GameFC> (); } }

    void Awake ()
    {
      closeBtn.onClick.RemoveAllListeners ();
      closeBtn.onClick.AddListener (delegate {
        EnablePanel (false);
      });
    }

    /// <summary>
    /// Opening the panel lands on the history.
    /// </summary>
    public void EnablePanel (bool enable)
    {
      gameObject.SetActive (enable);
      if (enable)
      {
        OnHistoryClicked (false);
      }
    }

    /// <summary>
    /// Shows the history with its loading overlay and asks for this user's history of the game;
    /// the overlay stays up until the rows are in.
    /// </summary>
    public void OnHistoryClicked (bool useData)
    {
      gameS.PlayMusic (Music.CHIPS);
      gameHistoryCont.SetActive (true);
      historyloadingpanel.SetActive (true);
      string url = "https://games.example/api/gameHistoryREST/index?username=" + System.Uri.EscapeDataString(GameController.Instance.userName) + "&gameName=" + gameS.gameID;
      Debug.Log (url);
      StartCoroutine (LoadData (new WWW (url)));
    }

    IEnumerator LoadData (WWW www)
    {
      while (!www.isDone)
        yield return null;
      if (!string.IsNullOrEmpty (www.error))
      {
        Debug.Log (www.error);
        historyloadingpanel.SetActive (false);
        yield break;
      }

      JsonData items = JsonMapper.ToObject (www.text) ["data"];
      www.Dispose ();
      foreach (Transform child in gameHistoryCont.transform)
      {
        Destroy (child.gameObject);
      }
      int played = 0;
      int won = 0;
      for (int i = 0; i < items.Count; i++)
      {
        string gId = ((int)items [i] ["gameId"]).ToString ();
        int half = gId.Length / 2;
        gId = gId.Substring (0, half) + gameS.gameIDMark + gId.Substring (half);
        int playedChips = (int)items [i] ["playedChips"];
        int winChips = (int)items [i] ["winChips"];
        GameObject row = Instantiate (historyPrefab, gameHistoryCont.transform);
        row.name = i + "H";
        row.GetComponent<Text> ().text = (i + 1) + "  " + gId + "  " + (string)items [i] ["luckyNo"] + "  " + playedChips + "  " + winChips;
        played += playedChips;
        won += winChips;
      }
      playTotalT.text = played.ToString ();
      wonTotalT.text = won.ToString ();
      historyloadingpanel.SetActive (false);
    }
  }
}
