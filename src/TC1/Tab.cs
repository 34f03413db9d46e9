using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TC1;

namespace TC1
{
	public class Tab : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler {
		public tripleNumberPanelSwitch.TabState tabState;

		private Button button;

		private Sprite highlightSprite;
		private Sprite normalSprite;

		[HideInInspector]
		public bool isSelected{get;set;}
		[HideInInspector]
		public bool isBet{get;set;}
		/// <summary>
		/// Both sprites come from the tripleNumberPanelSwitch two levels up, which must be present
		/// at Start.
		/// </summary>
		void Start ()
		{
			button = GetComponent<Button>();
			highlightSprite = transform.parent.parent.GetComponent<tripleNumberPanelSwitch>().highlightedSprite;
			normalSprite = transform.parent.parent.GetComponent<tripleNumberPanelSwitch>().disableSprite;
		}

		//normal->high

		public void OnPointerEnter(PointerEventData eventData)
		{
				// Selected or bet tabs keep their sprite. Hovering swaps sprites only on idle
				// tabs.
				if(!isSelected && !isBet)
					button.image.sprite = highlightSprite;
		}

		//high->normal
		public void OnPointerExit(PointerEventData eventData)
		{
			if(!isSelected && !isBet)
				button.image.sprite = normalSprite;
		}
	}

}
