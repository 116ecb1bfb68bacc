/*
 * Runs a simulated clock whose fields are pushed to a sun object and a text label each time they
 * change. Start wires the buttons and checkboxes, then loads the system clock. A checked checkbox
 * picks the unit, and InvokeRepeating calls the matching Increment method at an interval divided
 * by a 1 to 10 speed multiplier. Each step carries over into larger units, then GetJulianDate
 * recomputes the Julian Date and sends it to SolarLunarOrbit.ChangeDate. daysInMonth is cached, so
 * DaysInMonth must run whenever month or year change.
 */
using UnityEngine;
using System;

public class DateAndTime : MonoBehaviour
{
    /// <summary>
    /// Base intervals in seconds per step, divided by currentSpeed: days at 4x repeat every 0.5 / 4
    /// = 0.125 s.
    /// </summary>
    private float minuteSpeed = 0.1f;
    private float hourSpeed = 0.2f;
    private float daySpeed = 0.5f;
    private float monthSpeed = 1.3f;
    /// <summary>
    /// Multiplier kept between 1 and 10 by FastForward and SlowForward.
    /// </summary>
    private float currentSpeed = 1f;        //all formats are set to 1x speed
    public int day = 1;
    public int month = 2;
    public int year = 2001;
    public int hour = 1;
    public int minute = 1;

    public GameObject minuteCheckBoxObj;
    private UICheckbox minuteCheckBox;
    public GameObject hourCheckBoxObj;
    private UICheckbox hourCheckBox;
    public GameObject dayCheckBoxObj;
    private UICheckbox dayCheckBox;
    public GameObject monthCheckBoxObj;
    private UICheckbox monthCheckBox;

    public GameObject currentTimeButton;
    private int daysInMonth;

    public GameObject sun;
    private double JD;

    private enum incrementOptions { minutes, hours, days, months, none }
    private incrementOptions incrementBy;

    public GameObject slowerButtonObj;
    private UIButton slowerButton;
    public GameObject fasterButtonObj;
    private UIButton fasterButton;
    public UILabel timeDisplayLabel;
    public GameObject editTimeButtonObj;
    private UIButton editTimeButton;
    public GameObject dateAndTimePopup;

    void Awake()
    {
        // Runs with the inspector field values, before Start replaces them with the system time,
        // so sun and timeDisplayLabel must already be assigned.
        GetJulianDate();
    }
    void Start()
    {
        UIEventListener.Get(editTimeButtonObj).onClick += this.EditTime;
        UIEventListener.Get(currentTimeButton).onClick += this.SetCurrentTime;

        slowerButton = slowerButtonObj.GetComponent<UIButton>();
        UIEventListener.Get(slowerButtonObj).onClick += this.SlowForward;
        fasterButton = fasterButtonObj.GetComponent<UIButton>();
        UIEventListener.Get(fasterButtonObj).onClick += this.FastForward;

        // Speed buttons stay off until a checkbox picks a unit, since StartTime does nothing while
        // incrementBy is none.
        slowerButton.isEnabled = false;
        fasterButton.isEnabled = false;
        incrementBy = incrementOptions.none;

        minuteCheckBox = minuteCheckBoxObj.GetComponent<UICheckbox>();
        minuteCheckBox.onStateChange += MinuteCheckBox;

        hourCheckBox = hourCheckBoxObj.GetComponent<UICheckbox>();
        hourCheckBox.onStateChange += HourCheckBox;

        dayCheckBox = dayCheckBoxObj.GetComponent<UICheckbox>();
        dayCheckBox.onStateChange += DayCheckBox;

        monthCheckBox = monthCheckBoxObj.GetComponent<UICheckbox>();
        monthCheckBox.onStateChange += MonthCheckBox;

        // The clicked object argument is unused, so null is passed.
        SetCurrentTime(null);


    }


    private void EditTime(GameObject go) {

        dateAndTimePopup.SetActive (true);
    }

    void OnEnable()
    {
        // The date picker's Set changes the fields while this is disabled, so the month length is
        // refreshed here.
        DaysInMonth();
        GetJulianDate();
    }

    public void FastForward(GameObject go)
    {

        if (currentSpeed < 10)
        {
            slowerButton.isEnabled = true;
            currentSpeed += 1;
            // Stops the running repeat before StartTime starts one with the new interval, so two
            // repeats never run together.
            CancelInvoke();
            StartTime();
        }
        // Reaching 10 disables the button, so a later click cannot raise the speed past 10.
        if (currentSpeed == 10)
        {
            fasterButton.isEnabled = false;
        }

        
         // PlayerPrefs.GetInt returns 0 for a missing key, so the first press stores 1.
         var count = PlayerPrefs.GetInt ("touchCount");
        PlayerPrefs.SetInt ("touchCount", count + 1);

    }
    public void SlowForward(GameObject go)
    {

        if (currentSpeed > 1)
        {
            fasterButton.isEnabled = true;
            currentSpeed -= 1;
            CancelInvoke();
            StartTime();
        }
        // Reaching 1 disables the button, so the multiplier cannot fall below 1.
        if (currentSpeed == 1)
        {
            slowerButton.isEnabled = false;
        }

        
         var count = PlayerPrefs.GetInt ("touchCount");
        PlayerPrefs.SetInt ("touchCount", count + 1);
    }

    private void MinuteCheckBox(bool isChecked)
    {
        CheckBox(isChecked, incrementOptions.minutes);
    }

    private void HourCheckBox(bool isChecked)
    {
        CheckBox(isChecked, incrementOptions.hours);
    }
    private void DayCheckBox(bool isChecked)
    {
        CheckBox(isChecked, incrementOptions.days);
    }
    private void MonthCheckBox(bool isChecked)
    {
        CheckBox(isChecked, incrementOptions.months);
    }

    private void CheckBox(bool isChecked, incrementOptions incBy)
    {

        if (isChecked)
        {
            // Coming from the stopped state, each speed button is re-enabled only if the current
            // multiplier leaves room to move that way.
            if (incrementBy == incrementOptions.none)
            {
                if (currentSpeed > 1)
                {
                    slowerButton.isEnabled = true;
                }
                if (currentSpeed < 10)
                {
                    fasterButton.isEnabled = true;
                }
            }

            incrementBy = incBy;
            StartTime();

            
            var count = PlayerPrefs.GetInt ("touchCount");
            PlayerPrefs.SetInt ("touchCount", count + 1);
         
        }
        else
        {
            // The clock stops only when all four boxes are unchecked.
            if (!minuteCheckBox.isChecked&&!hourCheckBox.isChecked&&!dayCheckBox.isChecked&&!monthCheckBox.isChecked)
            {
                CancelInvoke();
                incrementBy = incrementOptions.none;
                slowerButton.isEnabled = false;
                fasterButton.isEnabled = false;
            }
        }
    }


    public bool isleapyear(int y)
    {
        // y / 4, y / 100 and y / 400 are integer divisions, so these are plain remainders by 4,
        // 100 and 400.
        float n4 = Mathf.Floor(y - 4 * Mathf.Floor(y / 4));
        float n100 = Mathf.Floor(y - 100 * Mathf.Floor(y / 100));
        float n400 = Mathf.Floor(y - 400 * Mathf.Floor(y / 400));

        // 2000 gives n4 = 0, n100 = 0, n400 = 0, so true; 1900 gives n400 = 300, so false; 2001
        // gives n4 = 1, so false.
        if (n4 == 0.0)
        {
            if ((n100 == 0.0) && (n400 != 0))
            {
                return (false);
            }
            else
            {
                return (true);
            }
        }
        else
        {
            return (false);
        }
    }

    /// <summary>
    /// Builds the Julian Date from the fields. Example: 2000-01-01 12:00 gives yearFromMarch=1999,
    /// monthFromMarch=10, A=2451192, t1=306, t2=13, so JD=2451192+306+1+59-13=2451545.0.
    /// </summary>
    private void GetJulianDate()
    {
        int yearFromMarch = 0, monthFromMarch = 0;
        double A = 0, t1 = 0, t2 = 0;
        JD = 0;
        // Counts the year from March, so January and February belong to the previous year: month 1
        // subtracts 11 / 10 = 1, while month 3 subtracts 9 / 10 = 0.
        yearFromMarch = year - Mathf.FloorToInt((12 - month) / 10);
        monthFromMarch = month + 9;
        // March maps to 0 and February to 11, which puts the leap day at the end of the counted
        // year.
        if (monthFromMarch >= 12) { monthFromMarch -= 12; }
        A = Mathf.Floor(365.25f * (yearFromMarch + 4712));
        t1 = Mathf.Floor(30.600f * monthFromMarch + 0.5f);
        t2 = Mathf.Floor(Mathf.Floor((yearFromMarch / 100) + 49) * 0.75f) - 38.0f;

        JD = A + t1 + day + 59;
        // The century correction t2 is subtracted only for dates after Julian Day 2299160.
        if (JD > 2299160)
        {
            JD = JD - t2;
        }

        // Julian Days begin at noon, so midnight adds (0 - 12) / 24 = -0.5 and 18:30 adds 0.25 +
        // 0.0208.
        JD = JD + ((hour - 12) / 24.0) + (minute / 1440.0);
        sun.GetComponent<SolarLunarOrbit>().ChangeDate(year, month, day, JD);
        // Numbers are written without zero padding, so 9:05 shows as 9:5.
        timeDisplayLabel.text = hour + ":" + minute + "  " + month + "/" + day + "/" + year;
    }

    private void IncrementMinutes()
    {
        // At minute 59 the clock wraps to 0 and carries one hour, and IncrementHours also
        // recomputes the date before this method does it again.
        if (minute != 59)
        {
            minute++;
        }
        else
        {
            minute = 0;
            IncrementHours();
        }
        GetJulianDate();
    }

    private void IncrementHours()
    {
        if (hour != 23)
        {
            hour++;
        }
        else
        {
            hour = 0;
            IncrementDays();
        }
        GetJulianDate();
    }

    private void IncrementDays()
    {
        // Depends on daysInMonth matching the current month, which SetCurrentTime, OnEnable and
        // IncrementMonths keep refreshed.
        if (day != daysInMonth)
        {
            day++;
        }
        else
        {
            day = 1;
            IncrementMonths();
        }
        GetJulianDate();
    }

    private void IncrementMonths()
    {
        if (month != 12)
        {
            month++;
        }
        else
        {
            month = 1;
            // December wraps to January of the next year, so the year must change before
            // DaysInMonth checks for a leap year.
            year++;
        }
        // Refreshes the month length before IncrementDays next compares the day against it, and
        // pulls a day past the end back, e.g. 31 January steps to 28 February.
        DaysInMonth();
        if (day > daysInMonth) { day = daysInMonth; }
        GetJulianDate();
    }

    private void StartTime()
    {
        // With incrementBy set to none, nothing is scheduled.
        switch (incrementBy)
        {
            case incrementOptions.minutes:
                // A first delay of 0 makes the first step happen at once.
                InvokeRepeating("IncrementMinutes", 0, minuteSpeed / currentSpeed);
                break;
            case incrementOptions.hours:
                InvokeRepeating("IncrementHours", 0, hourSpeed / currentSpeed);
                break;
            case incrementOptions.days:
                InvokeRepeating("IncrementDays", 0, daySpeed / currentSpeed);
                break;
            case incrementOptions.months:
                InvokeRepeating("IncrementMonths", 0, monthSpeed / currentSpeed);
                break;
            default:
                break;
        }
    }

 

    private void SetCurrentTime(GameObject go)
    {

        
        // Uses the device's local time.
        DateTime currentDate = DateTime.Now;

        day = currentDate.Day;
        minute = currentDate.Minute;
        hour = currentDate.Hour;
        month = currentDate.Month;
        year = currentDate.Year;
        // Must run before any increment, or IncrementDays compares the day with a stale month
        // length.
        DaysInMonth();

        GetJulianDate();

    }

    private void DaysInMonth()
    {
        // 31 is the default, which covers months 1, 3, 5, 7, 8, 10 and 12.
        daysInMonth = 31;
        switch (month)
        {
            case 2:
                daysInMonth = 28;
                // February depends on year, so this must run after year is updated.
                if (isleapyear(year))
                {
                    daysInMonth = 29;
                }
                break;
            case 4:
                daysInMonth = 30;
                break;
            case 6:
                daysInMonth = 30;
                break;
            case 9:
                daysInMonth = 30;
                break;
            case 11:
                daysInMonth = 30;
                break;
            default:
                break;
        }

    }

}
