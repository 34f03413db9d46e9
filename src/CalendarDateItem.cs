using UnityEngine;

public class CalendarDateItem : MonoBehaviour {
    
    public CalendarController _calendarInstance;

	
	/// <summary>
	/// Passes the child Text's displayed string, not a parsed number.
	/// </summary>
	public void OnDateItemClick()
	{
		_calendarInstance.OnDateItemClick (gameObject.GetComponentInChildren<UnityEngine.UI.Text> ().text);
	}
}
