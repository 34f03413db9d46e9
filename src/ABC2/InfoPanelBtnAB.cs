/*
 * Plays the InfoBtn animation on the attached Animator when the pointer hovers or when PlayAnim is
 * called, and stops and disables the Animator when the pointer leaves; a true selected flag blocks
 * all three.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Aptitude;

namespace ABC2{
	public class InfoPanelBtnAB : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler{
		public bool selected;

		public void PlayAnim(){
			if(!selected){
				GetComponent<Animator>().enabled = true;
				GetComponent<Animator>().Play("InfoBtn");
			}
		}
		public void OnPointerEnter(PointerEventData eventData){
			if(!selected){
				GetComponent<Animator>().enabled = true;
				GetComponent<Animator>().Play("InfoBtn");
			}
		}
		
		public void OnPointerExit(PointerEventData eventData){
			if(!selected){
				// The Animator is disabled after stopping so it stops updating until the next
				// hover turns it back on.
				GetComponent<Animator>().StopPlayback();
				GetComponent<Animator>().enabled = false;
			}
		}
	}	
}
