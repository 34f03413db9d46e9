using UnityEngine;
using UnityEngine.UI;

namespace STW1
{
	public class HighlightSTW:MonoBehaviour
	{
		public GameObject frame;
		private Animator animator;
		public Sprite frameImage;
		public GameObject HighLightBG;
		public GameObject winNumnerHighlight;


		public Sprite[] winNumbers;

		void Start ()
		{
			animator = frame.GetComponent<Animator>();
			StopHighlightAnim();
		}

		public void Reset()
		{
			HighLightBG.SetActive(false);
			HighLightBG.transform.localScale = new Vector3(1f,1f,1f);


			winNumnerHighlight.SetActive(false);
			LeanTween.cancel(HighLightBG);
		}

		public void ShowHighlightNumber(string lucky){
			
			// Only the third character of lucky picks the sprite, so lucky needs at least three
			// characters and a digit there within winNumbers. For example, "127" shows
			// winNumbers[7].
			string wrt = lucky.Substring(2,1); 
			winNumnerHighlight.transform.GetChild(0).GetComponent<Image>().sprite = winNumbers[int.Parse(wrt)];  
			winNumnerHighlight.SetActive(true);
		}

		public void ShowHighlightAnim()
		{
			// The highlight starts at 4.1 times its size and shrinks to normal over half a second.
			HighLightBG.transform.localScale = new Vector3(4.1f,4.1f,4.1f);
			HighLightBG.SetActive(true);
			LeanTween.scale(HighLightBG,new Vector3(1f,1f,1f),0.5f);

		}

		public void PlayHighlightAnim()
		{
		}


		public void StopHighlightAnim()
		{
			// animator is assigned only in Start, so an earlier call does nothing.
			if(animator!=null){
								animator.speed = 1f;
								animator.enabled = false;
								frame.GetComponent<Image>().sprite = frameImage;
							}

		}
	}
}
