using UnityEngine;
using UnityEngine.UI;
using Aptitude;

namespace AB1
{
	/// <summary>
	/// The wheel: its centre animation, power mode image, win animation and coin burst (its rings
	/// "midWheel" and "innerWheel" carry SpinWheelnew). Modelled on DC1.WheelDC.
	/// </summary>
	public class WheelAB : MonoBehaviour
	{
		public GameObject centerWheel;
		public Image powerSpinImg;
		public GameObject winAnim;
		public GameObject coinPSPrefab;
		/// <summary>
		/// True until the first StartCenterWheelRotation; HighlightAB and ShowPowerModeOnReset
		/// pick the idle clip by it.
		/// </summary>
		public bool firstRun { get; private set; }
		public ParticleSystem coinPS { get; set; }

		GameAB gameS
		{
			get
			{
				return GetComponentInParent<GameAB>();
			}
		}

		void Awake()
		{
			firstRun = true;
			// One coin system per wheel, under the centre wheel; OnDestroy removes it.
			coinPS = Instantiate(coinPSPrefab).GetComponent<ParticleSystem>();
			coinPS.gameObject.SetActive(false);
			coinPS.transform.SetParent(centerWheel.transform);
			coinPS.transform.localPosition = new Vector3(0, 0, 0);
			centerWheel.GetComponent<Animator>().Play("DoubleChance");
		}

		public void Reset ()
		{
			winAnim.SetActive(false);
		}

		/// <summary>
		/// Hides the power image and fades the centre's first child out over 0.3 s.
		/// </summary>
		public void CancelTweens ()
		{
			powerSpinImg.gameObject.SetActive(false);
			Image text = centerWheel.transform.GetChild(0).GetComponent<Image>();
			LeanTween.cancel(text.GetComponent<RectTransform>());
			LeanTween.alpha(text.GetComponent<RectTransform>(), 0, 0.3f);
		}

		public void ShowWinAnim (bool win)
		{
			winAnim.SetActive(win);
		}

		/// <summary>
		/// A new round: the coins and the win animation go, and the centre wheel idles.
		/// </summary>
		public void ShowPowerModeOnReset ()
		{
			coinPS.gameObject.SetActive(false);
			winAnim.SetActive(false);
			centerWheel.GetComponent<Animator>().Play(firstRun ? "DoubleChance" : "centreWheelAnim");
		}

		/// <summary>
		/// The power image shows with the player's bonus; Result then sits 15 units higher.
		/// </summary>
		public void ShowPowerModeAfterSpin (int powerSpinValue, bool powerSpinMode)
		{
			LeanTween.cancel(powerSpinImg.GetComponent<RectTransform>());
			LeanTween.cancel(gameS.Result.gameObject);
			if (GameController.Instance.playerBonus)
			{
				powerSpinImg.gameObject.SetActive(true);
				gameS.Result.gameObject.SetActive(true);
				powerSpinImg.color = new Color32(255, 255, 255, 255);
				gameS.Result.transform.localPosition = new Vector3(0, 15, 0);
			}
			else
			{
				powerSpinImg.gameObject.SetActive(false);
				gameS.Result.transform.localPosition = new Vector3(0, 0, 0);
			}
		}

		public void ShowPowerModeBeforeSpin (int powerSpinValue, bool powerSpinMode)
		{
			powerSpinImg.gameObject.SetActive(false);
		}

		/// <summary>
		/// Shrinks the power image to 0.6 and moves it 30 units down over 0.3 s.
		/// </summary>
		public void ScalePowerModeOnSpin (int powerSpinValue, bool powerSpinMode)
		{
			LeanTween.cancel(powerSpinImg.rectTransform);
			LeanTween.scale(powerSpinImg.GetComponent<RectTransform>(), new Vector3(0.6f, 0.6f, 0.65f), 0.3f);
			LeanTween.moveLocal(powerSpinImg.gameObject, new Vector3(0, -30, 0), 0.3f);
		}

		public void StartCenterWheelRotation (string clip)
		{
			firstRun = false;
			centerWheel.SetActive(true);
			centerWheel.GetComponent<Animator>().CrossFade(clip, 0);
		}

		public void StopCenterWheelRotation (string clip)
		{
			centerWheel.GetComponent<Animator>().CrossFade(clip, 0);
		}

		public void ThrowCoins ()
		{
			coinPS.gameObject.SetActive(true);
			coinPS.Play();
			AudioManager.Instance.PlayEffects(AudioManager.Effects.COIN_ANIMATION);
		}

		private void OnDestroy()
		{
			if (coinPS != null)
				Destroy(coinPS.gameObject);
		}
	}
}
