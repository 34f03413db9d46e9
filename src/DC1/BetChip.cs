using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace DC1
{
	/// <summary>
	/// Chip picker. chips is its value, and sibling pickers share one parent.
	/// </summary>
	public class BetChip : HandCursorButton, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
	{

		public bool selected { get; set; }
		public int chips;
		public Transform dummyChipHighliht;

		private GameDC gameS
		{
			get
			{
				return  GetComponentInParent<GameDC>();
			}
		}

		// Use this for initialization
		void Start ()
		{

		}

		// Update is called once per frame
		void Update ()
		{
			// Keeps the shared highlight on the selected chip each frame.
			if(selected)
			{
				gameS.chipHighLight.transform.localPosition = this.transform.localPosition;
			}
		}

		#region IPointerEnterHandler implementation

		public void OnPointerEnter (PointerEventData eventData)
		{
		}

		#endregion

		#region IPointerClickHandler implementation

		public  void OnPointerClick (PointerEventData eventData)
		{
			base.OnPointerClick (eventData);
			if(eventData.button == PointerEventData.InputButton.Left)
			{
				SelectChip(chips);
			}
		}

		#endregion

		#region IPointerExitHandler implementation

		public void OnPointerExit (PointerEventData eventData)
		{
			// A selected chip keeps its scale when the pointer leaves.
			if(!selected)
			{
				base.OnPointerExit(eventData);
				transform.localScale = new Vector3(1f,1f,1);
			}
		}

		#endregion

		/// <summary>
		/// Leaves exactly one BetChip sibling selected. curChip takes the argument, not necessarily
		/// this chip's own value.
		/// </summary>
		public void SelectChip(int chip)
		{
			AudioManager.Instance.PlayMusic(AudioManager.Music.CHIPS);
			AudioManager.Instance.PlayMusic(AudioManager.Music.CHIPS);

			// Non-BetChip siblings are rescaled too, but carry no selection flag.
			for(int i = 0 , n = transform.parent.childCount ; i < n ; i++)
			{
				transform.parent.GetChild(i).transform.localScale = new Vector3(1,1,1);
				if(transform.parent.GetChild(i).GetComponent<BetChip>())
					transform.parent.GetChild(i).GetComponent<BetChip>().selected = false;
			}
			gameS.curChip = chip;
			transform.localScale = new Vector3(1,1,1);
			selected = true;
			UIManager.Instance.game.GetComponent<GameDC>().chipHighLight.SetActive(true);
			UIManager.Instance.game.GetComponent<GameDC>().chipHighLight.transform.position = transform.position;
		}
	}
}
