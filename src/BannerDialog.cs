using UnityEngine;

public class BannerDialog : MonoBehaviour {

    public GameObject bannerTCBtn;
    public GameObject bannerTezBtn;

	// Use this for initialization
	void Start () {
        bannerTCBtn.SetActive(false);
        bannerTezBtn.SetActive(false);
    }

    /// <summary>
    /// Closing brings back both banner buttons and clears showBanner. A LobbyCS must sit on the
    /// parent.
    /// </summary>
    public void OnCloseDialog()
    {
        gameObject.SetActive(false);
        bannerTCBtn.SetActive(true);
        bannerTezBtn.SetActive(true);
        transform.parent.GetComponent<LobbyCS>().showBanner = false;
    }


}
