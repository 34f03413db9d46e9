using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Date picker. Its first child is the popup picker, whose day cells (CalendarDateItem) report the
/// day they show. The chosen day is given as the epoch-milliseconds text of its local midnight, the
/// same form the history and report requests use, and as a display date for printed reports.
/// </summary>
public class CalendarController : MonoBehaviour
{
    public GameObject picker;
    public Text dateTxt;
    public Text monthTxt;
    public Button openBtn;
    public Button previousMonthBtn;
    public Button nextMonthBtn;

    /// <summary>
    /// Raised when a day is picked.
    /// </summary>
    public Action calenderClicked;

    DateTime shownMonth = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
    DateTime? chosenDay;
    Text target;

    /// <summary>
    /// "" while no day is picked.
    /// </summary>
    public string date
    {
        get { return chosenDay.HasValue ? (chosenDay.Value - new DateTime(1970, 1, 1)).TotalMilliseconds.ToString("####") : string.Empty; }
    }

    public string dateM
    {
        get { return chosenDay.HasValue ? chosenDay.Value.ToString("dd-MM-yyyy") : string.Empty; }
    }

    void Awake()
    {
        openBtn.onClick.AddListener(() => { picker.SetActive(!picker.activeSelf); });
        previousMonthBtn.onClick.AddListener(() => { ShowMonth(shownMonth.AddMonths(-1)); });
        nextMonthBtn.onClick.AddListener(() => { ShowMonth(shownMonth.AddMonths(1)); });
        Reset();
    }

    public void Reset()
    {
        chosenDay = null;
        dateTxt.text = string.Empty;
        picker.SetActive(false);
        ShowMonth(new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1));
    }

    void ShowMonth(DateTime month)
    {
        shownMonth = month;
        monthTxt.text = month.ToString("MMMM yyyy");
    }

    /// <summary>
    /// Picks the day of the shown month that a day cell displays; an empty cell picks nothing.
    /// </summary>
    public void OnDateItemClick(string dayText)
    {
        int day;
        if (!int.TryParse(dayText, out day) || day < 1 || day > DateTime.DaysInMonth(shownMonth.Year, shownMonth.Month))
        {
            return;
        }
        chosenDay = new DateTime(shownMonth.Year, shownMonth.Month, day);
        dateTxt.text = dateM;
        if (target != null)
        {
            target.text = dateM;
        }
        picker.SetActive(false);
        if (calenderClicked != null)
        {
            calenderClicked();
        }
    }

    /// <summary>
    /// Shows the chosen day in the given text too, now and on every later pick.
    /// </summary>
    public void ShowCalendar(Text target)
    {
        this.target = target;
        if (target != null)
        {
            target.text = dateM;
        }
    }
}
