/*
 * Manages a bet spot's chip-value popup at child 1, showing it for three seconds on request, and
 * routes undo to the named seat or group button. MoveToParent waits one second, slides the object
 * to its parent's origin and then destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

namespace EuropeanRoulette2{
	public class BetHightlight_RT : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler  {
		[HideInInspector]
		public Button undo ;

		public bool seat;
		public string seatNo;
		public Text chipHighLightTxt;
		// Use this for initialization
		void Start () {			
			// Child 1 is the popup, and its first child holds the value text, which is cached
			// here.
			transform.GetChild(1).gameObject.SetActive(false);		
			chipHighLightTxt = transform.GetChild(1).GetChild(0).GetComponent<Text>();
		}
		
		void Undo(){
			// GameObject.Find searches active objects by the name in seatNo. The seat flag chooses
			// between Button_RT and GroupButton_RT.
			GameObject temp = GameObject.Find(seatNo);
			if(seat){
				temp.GetComponent<Button_RT>().Undo();
			}else {
				temp.GetComponent<GroupButton_RT>().Undo();
			}
		}

		public void EnableChipHighlightValue(){
			transform.GetChild(1).gameObject.SetActive(true);				
			// Each call queues its own hide, so a second call within three seconds is hidden when
			// the first call's timer fires.
			Invoke ("DisableCH" ,3);
		}

		void DisableCH(){
			transform.GetChild(1).gameObject.SetActive(false);				
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
		}

		public void ShowUndo(){
		}

		void HideUndo(){
			undo.gameObject.SetActive(false);	
		}

		public void OnPointerExit(PointerEventData eventData)
		{
		}

		/// <summary>
		/// This runs only when started with StartCoroutine, and the object is destroyed once the
		/// 2.5-second move ends.
		/// </summary>
		public IEnumerator MoveToParent(){

			yield return new WaitForSeconds(1);

			LeanTween.moveLocal(gameObject, new Vector3(0, 0, 0), 2.5f).setOnComplete(()=>{
				Debug.Log("Created");
				 Destroy(gameObject); 
			});
		}
	}

}
