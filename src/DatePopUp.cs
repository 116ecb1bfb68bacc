/*
 * Edits a date and time in a modal pop-up. On enable it pauses the game, hides the main UI and
 * copies the values from DateAndTime into local fields and drop-down lists, with the year split
 * into four single-digit lists. Each list's change handler updates its field, and the digit
 * handlers rebuild year from the stored digits. The Set button writes the fields back to
 * DateAndTime and closes the pop-up. The Exit button closes it without writing, so OnEnable
 * reloads the stored values the next time it opens.
 */
using UnityEngine;
using System.Collections.Generic;

public class DatePopUp : MonoBehaviour {

	public GameObject dayDropDownObj;
	private UIPopupList dayPopupList;
	public GameObject monthDropDownObj;
	private UIPopupList monthPopupList;
	public GameObject hourDropDownObj;
	private UIPopupList hourPopupList;
	public GameObject minuteDropDownObj;
	private UIPopupList minutePopupList;
	public GameObject y4DropDownObj;
	private UIPopupList y4PopupList;
	public GameObject y3DropDownObj;
	private UIPopupList y3PopupList;
	public GameObject y2DropDownObj;
	private UIPopupList y2PopupList;
	public GameObject y1DropDownObj;
	private UIPopupList y1PopupList;
	public int day;
	public int month;
	public int year;
	public int hour;
	public int minute;
	private int y1;
	private int y2;
	private int y3;
	private int y4;
	public GameObject dateAndTimeObj;
	private DateAndTime dateAndTime;
	private int daysInMonth;
	public GameObject mainUI;
	public GameObject setButtonObj;
	private UIButton setButton;
	public GameObject exitButtonObj;
	private UIButton exitButton;
	// Use this for initialization
	void OnEnable () {

		// Time stays frozen while the pop-up is active; OnDisable sets it back to 1 rather than to
		// any earlier value.
		Time.timeScale = 0;

		setButton = setButtonObj.GetComponent<UIButton>();
		exitButton = exitButtonObj.GetComponent<UIButton>();
		// Assignment with = replaces any earlier handler, so enabling the pop-up again does not
		// add duplicate click calls.
		UIEventListener.Get(setButtonObj).onClick = SetButton;
		UIEventListener.Get(exitButtonObj).onClick = ExitButton;

		dateAndTime = dateAndTimeObj.GetComponent<DateAndTime>();
		day = dateAndTime.day;
		month = dateAndTime.month;
		year = dateAndTime.year;
		hour = dateAndTime.hour;
		minute = dateAndTime.minute;

		GetYs ();

		mainUI.SetActive (false);

		//year 1s
		y4PopupList = y4DropDownObj.GetComponentInChildren<UIPopupList>();
		y4PopupList.onSelectionChange = Year4Change;
		// The same ten digit strings fill all four year lists; each list gets its own copy because
		// new List<string> copies the array.
		string[] items = new string[10];
		for(int i = 0; i < items.Length ; i++){
			items[i] = i.ToString();
		}
		y4PopupList.items = new List<string>(items);
		// Integer division already drops the remainder, so year minus tempy is the ones digit:
		// 2014 - 2010 = 4.
		int tempy = (int)(Mathf.Floor(year/10) * 10);
		y4 = year - tempy;
		y4PopupList.selection = y4.ToString();
		
		//year 10s
		y3PopupList = y3DropDownObj.GetComponentInChildren<UIPopupList>();
		y3PopupList.onSelectionChange = Year3Change;
		y3PopupList.items = new List<string>(items);
		tempy = (int)(Mathf.Floor(year/100) * 100);
		y3 = (year - tempy)/10;
		y3PopupList.selection = y3.ToString();
		
		//year 100s
		y2PopupList = y2DropDownObj.GetComponentInChildren<UIPopupList>();
		y2PopupList.onSelectionChange = Year2Change;
		y2PopupList.items = new List<string>(items);
		tempy = (int)(Mathf.Floor(year/1000) * 1000);
		y2 = (year - tempy)/100;
		y2PopupList.selection = y2.ToString();
		
		//year 1000s
		y1PopupList = y1DropDownObj.GetComponentInChildren<UIPopupList>();
		y1PopupList.onSelectionChange = Year1Change;
		y1PopupList.items = new List<string>(items);
		tempy = (int)(Mathf.Floor(year/10000) * 10000);
		y1 = (year - tempy)/1000;
		y1PopupList.selection = y1.ToString();


		//day
		dayPopupList = dayDropDownObj.GetComponentInChildren<UIPopupList>();
		// The day list gets no items here; they are built only in MonthChange, which sizes them to
		// the chosen month.
		dayPopupList.onSelectionChange = DayChange;

		//month
		monthPopupList = monthDropDownObj.GetComponentInChildren<UIPopupList>();
		monthPopupList.onSelectionChange = MonthChange;
		items = new string[12];
		for(int i = 0; i < items.Length ; i++){
			items[i] = (i+1).ToString();
		}
		monthPopupList.items = new List<string>(items);
		monthPopupList.selection = month.ToString();

		//hour
		hourPopupList = hourDropDownObj.GetComponentInChildren<UIPopupList>();
		hourPopupList.onSelectionChange = HourChange;
		items = new string[24];
		for(int i = 0; i < items.Length ; i++){
			items[i] = i.ToString();
		}
		hourPopupList.items = new List<string>(items);
		hourPopupList.selection = hour.ToString();

		//minute
		minutePopupList = minuteDropDownObj.GetComponentInChildren<UIPopupList>();
		minutePopupList.onSelectionChange = MinuteChange;
		items = new string[60];
		for(int i = 0; i < items.Length ; i++){
			items[i] = i.ToString();
		}
		minutePopupList.items = new List<string>(items);
		minutePopupList.selection = minute.ToString();

		dayPopupList.selection = day.ToString();
	}

	void OnDisable(){
		mainUI.SetActive(true);
		Time.timeScale = 1;
	}

	void SetButton(GameObject go){
		MonthChange(month.ToString());
		dateAndTime.minute = minute;
		dateAndTime.hour = hour;
		dateAndTime.day = day;
		dateAndTime.month = month;
		dateAndTime.year = year;
		// Deactivating the pop-up runs OnDisable, which shows the main UI again and restarts time.
		gameObject.SetActive (false);
	}

	void ExitButton(GameObject go){
		gameObject.SetActive (false);
	}

	//year4s place
	void Year4Change(string s){
		y4 = int.Parse(s);
		// Keeps every digit above the ones place and swaps in the new one: year 2014 with 7 chosen
		// becomes 2010 + 7 = 2017.
		year = ((int)Mathf.Floor(year/10) * 10) + y4;
		y4PopupList.selection = s;
	}

	//year3s place
	void Year3Change(string s){
		y3 = int.Parse(s);
		// Rebuilds the lower digits from the stored y4, so y4 must match year: 2017 with 3 chosen
		// becomes 2000 + 30 + 7 = 2037.
		year = ((int)Mathf.Floor(year/100) * 100) + (y3 * 10) + y4;
		y3PopupList.selection = s;
	}

	//year2s place
	void Year2Change(string s){
		y2 = int.Parse(s);
		year = ((int)Mathf.Floor(year/1000) * 1000) + (y2 * 100) + (y3 * 10) + y4;
		y2PopupList.selection = s;
	}

	//year1s place
	void Year1Change(string s){
		y1 = int.Parse(s);
		// Digits above the thousands place survive through year/10000, so a five-digit year keeps
		// its leading part.
		year = ((int)Mathf.Floor(year/10000) * 10000) + (y1 * 1000) + (y2 * 100) + (y3 * 10) + y4;
		y1PopupList.selection = s;
	}

	void DayChange(string s){
		day = int.Parse(s);
		dayPopupList.selection = s;
	}

	void HourChange(string s){
		hour = int.Parse(s);
		hourPopupList.selection = s;
	}

	void MinuteChange(string s){
		minute = int.Parse(s);
		minutePopupList.selection = s;
	}

	//resets the correct amount of days
	void MonthChange(string s){
		monthPopupList.selection = s;
		month = int.Parse(s);
		// Months other than 2, 4, 6, 9 and 11 keep 31 days.
		daysInMonth = 31;
		switch (month) {
		case 4:
		case 6:
		case 9:
		case 11:
			daysInMonth = 30;
			break;
		case 2:
			daysInMonth = 28;
			// The leap year test uses the year from the digit lists at this moment; SetButton runs
			// it again, so a year changed afterwards still pulls 29 back in a common year.
			if (dateAndTime.isleapyear(year)){
				daysInMonth = 29;
			}
			break;
		}
		string[] items = new string[daysInMonth];
		for(int i = 0; i < items.Length ; i++){
			items[i] = (i+1).ToString();
		}
		string tday = dayPopupList.selection;
		// An empty or missing day selection skips the clamp; otherwise a day past the month's end
		// is lowered, e.g. 31 becomes 30 when April is chosen.
		if (tday != null && !tday.Equals(string.Empty) && int.Parse(tday) > daysInMonth){
			dayPopupList.selection = daysInMonth.ToString();
		}
		dayPopupList.items = new List<string>(items);
	}

	//gets the digit for each year
	private void GetYs(){
		// For 2014 this gives y1 = 2; the remaining 14 gives y2 = 0, then y3 = 1, and the leftover
		// 4 is y4.
		y1 = (int)Mathf.Floor(year/1000);
		y2 = (int)Mathf.Floor((year - (y1 * 1000))/100);
		y3 = (int)Mathf.Floor((year - (y1 * 1000) - (y2 * 100))/10);
		y4 = (int)Mathf.Floor(year - (y1 * 1000) - (y2 * 100) - (y3 * 10));
	}
}
