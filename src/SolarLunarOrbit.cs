/*
 * Places an Earth object, a Moon object and a vernal-equinox marker in the scene for a given date
 * and Julian day, and sets the Moon's phase and zodiac names. Awake puts the equinox marker at day
 * 80 of a slightly elliptical orbit. It then runs the same three steps that ChangeDate repeats
 * with new values: place Earth from the calendar date, place the Moon from JD relative to Earth
 * and the marker, then spin Earth from JD. Until ChangeDate runs, year, month, day and JD are all
 * 0.
 */
using UnityEngine;

public class SolarLunarOrbit : MonoBehaviour
{
    public GameObject vernalEquinox;//ARObject春分点
    public GameObject earth;        //ARObject地球
    /// <summary>
    /// f0 is never assigned, so it stays 0 and Awake resets AG, DI, LA and LO to zero.
    /// </summary>
    float f0;                       //Unity内部でCSの浮動小数点型はfloatに変換しないと内部的に2倍精度でdoubleと解釈してしまう
    double AG;                      //月齢を保存
    double DI;                      //地心距離
    double LA;                      //視黄緯
    double LO;                      //視黄経
    double JD;                      //ユリウス通日
    double prevJD;                  //前ユリウス通日
    bool request = false;           //年月日の変更を検知
    int year, month, day;
    public GameObject moon;         //ARObject月
    string Phase = " ";
    string Zodiac = " ";
    /// <summary>
    /// February is fixed at 28 days; PlaceEarth adds the leap day separately.
    /// </summary>
    int n28 = 28;
    int n30 = 30;
    int n31 = 31;

    void Awake()
    {
        // getTheta(80) is -28800 / 365.25, about -78.85 degrees.
        float theta = getTheta(80);//春分点の公転位置

        float radius = getRadius(theta);//公転半径の計算(getRadius)

        vernalEquinox.transform.position = getOrbitPosition(theta, radius);//矢印の位置に移動
        AG = f0;
        DI = f0;
        LA = f0;
        LO = f0;

        // Earth must be placed first, because PlaceMoon and HourAngle both read Earth's position.
        PlaceEarth();//地球のARobject移動

        PlaceMoon();//月のARObject移動

        HourAngle();//地球自転

    }


    void Update()
    {

    }

    //地球の位置の計算
    void PlaceEarth()
    {
        int dayOfyear=0;
        // Each case adds the lengths of the months before it, so March 5 gives 5 + 31 + 28 = 64. A
        // month outside 1 to 12 leaves the count at 0.
        switch (month)
        {
            case 1:
                dayOfyear = day ;
                break;
            case 2:
                dayOfyear = day + n31;
                break;
            case 3:
                dayOfyear = day + n31 + n28;
                break;
            case 4:
                dayOfyear = day + n31 + n28 + n31;
                break;
            case 5:
                dayOfyear = day + n31 + n28 + n31+n30;
                break;
            case 6:
                dayOfyear = day + n31 + n28 + n31 + n30+ n31;
                break;
            case 7:
                dayOfyear = day + n31 + n28 + n31 + n30 + n31 + n30;
                break;
            case 8:
                dayOfyear = day + n31 + n28 + n31 + n30 + n31 + n30+n31;
                break;
            case 9:
                dayOfyear = day + n31 + n28 + n31 + n30 + n31 + n30 + n31+n31;
                break;
            case 10:
                dayOfyear = day + n31 + n28 + n31 + n30 + n31 + n30 + n31 + n31 + n30;
                break;
            case 11:
                dayOfyear = day + n31 + n28 + n31 + n30 + n31 + n30 + n31 + n31 + n30+n31;
                break;
            case 12:
                dayOfyear = day + n31 + n28 + n31 + n30 + n31 + n30 + n31 + n31 + n30 + n31+n30;
                break;
            default:
                break;
        }

        // The leap day counts only after February, so March 5, 2024 becomes 65.
        if (month > 2 && isleapyear(year))
        {
            dayOfyear++;
        }


        // Makes the count zero-based: January 1 becomes 0.
        dayOfyear--;//ここまで年間通日を算出


        float theta = getTheta(dayOfyear);

        float radius = getRadius(theta);

        earth.transform.position = getOrbitPosition(theta, radius);
    }

    
    //公転位置の計算
    float getTheta(int dayOfyear)
    {
        // dayOfyear * 360 is computed in integers before the division. Day 80 gives -28800 /
        // 365.25 ≈ -78.85 degrees.
        return -(dayOfyear * 360) / 365.25f;
    }

    
    //公転半径の計算
    float getRadius(float theta)
    { 
        // At theta 0 this gives 234.93208 / 1.017, about 231.0; at 180 degrees it gives about
        // 239.0.
        return 234.93208f / (1 + 0.017f * Mathf.Cos(theta * Mathf.Deg2Rad));
    }

    //公転面に対する絶対位置の計算
    Vector3 getOrbitPosition(float theta, float radius)
    {
        Quaternion q = Quaternion.Euler(0, theta, 0);//θだけ     Δyを回転させる
        // Rotates this object's forward direction about the world Y axis. The result is used
        // directly as a world position, so the orbit centres on the world origin.
        return q * transform.forward.normalized * radius;
    }
    

    //閏年かどうか確認
    public bool isleapyear(int y)
    {
        // y / 4 is already integer division, so n4 is y mod 4 for non-negative y. For 1900, n4 =
        // 0, n100 = 0 and n400 = 300, which returns false; for 2000, all three are 0, which
        // returns true.
        float n4 = Mathf.Floor(y - 4 * Mathf.Floor(y / 4));//4年ごとにうるう２月２９日
        float n100 = Mathf.Floor(y - 100 * Mathf.Floor(y / 100));//１００年ごとにうるうの無効
        float n400 = Mathf.Floor(y - 400 * Mathf.Floor(y / 400));//４００年のあともう一度うるう
        if (n4 == 0)
        {
            if (n100 == 0 && n400 != 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        else {
            return false;
        }
    }


    void PlaceMoon()
    {
        float omega;
        float M;
        float F;
        float D;

        //plot the phase of moon
        omega = normalize((JD - 2451550.1) / 29.530588f);//小数部抽出 ２９．５３０・・・は合計しての月の周期
        AG = omega * 29.53f;//月齢　新月からの日数
        // Eight bands of about 3.69 days each. An age from 27.68 up to the end of the cycle counts
        // as NEW again.
        if (AG < 1.84566f)
        {
            Phase = "NEW";
        }
        else if (AG < 5.53699f)
        {
            Phase = "Evening crescent";
        }
        else if (AG < 9.22831f)
        {
            Phase = "First quarter";
        }
        else if (AG < 12.91963f)
        {
            Phase = "Waxing gibbous";
        }
        else if (AG < 16.61096f)
        {
            Phase = "FULL";
        }
        else if (AG < 20.30228f)
        {
            Phase = "Waning gibbous";
        }
        else if (AG < 23.99361f)
        { 
            Phase = "Last quarter";
        }
        else if (AG < 27.68493f)
        { 
            Phase = "Morning crescent";
        }
        else
        {
            Phase = "NEW";
        }
        //計算でラジアンを必要

        omega = omega * 2 * Mathf.PI;

        M = 2.0f * Mathf.PI * normalize((JD - 2451562.25f) / 27.55455f);

        DI = 60.4f - 3.3f * Mathf.Cos(M) - 0.6f * Mathf.Cos(2 * omega - M) - 0.5f * Mathf.Cos(2 * omega);

        F = 2.0f * Mathf.PI * normalize((JD - 2451565.25f) / 27.21222f);

        // LA lies within ±5.1 degrees.
        LA = 5.1f * Mathf.Sin(F);

        D = normalize((JD - 2451555.75f) / 27.321582f);

        // 360 * D lies in [0, 360), and the sine terms add up to ±8.3, so LO can go slightly below
        // 0 or above 360. The zodiac bands are checked before any wrap, so both extremes fall to
        // Pisces.
        LO = 360 * D + 6.3f * Mathf.Sin(M) + 1.3f * Mathf.Sin(2 * omega - M) + 0.7f * Mathf.Sin(2 * omega);
        if(LO < 33.18f)
        {
            Zodiac = "Pisces";
        }
        else if (LO < 51.16f)
        {
            Zodiac = "Aries";
        }
        else if (LO < 93.44f)
        {
            Zodiac = "Taurus";
        }
        else if (LO < 119.48f)
        {
            Zodiac = "Gemini";
        }
        else if (LO < 135.30f)
        {
            Zodiac = "Cancer";
        }
        else if (LO < 173.34f)
        {
            Zodiac = "Leo";
        }
        else if (LO < 224.17f)
        {
            Zodiac = "Virgo";
        }
        else if (LO < 242.57f)
        {
            Zodiac = "Libra";
        }
        else if (LO < 271.26f)
        {
            Zodiac = "Scorpio";
        }
        else if (LO < 302.49f)
        {
            Zodiac = "Sagittarius";
        }
        else if (LO < 311.72f)
        {
            Zodiac = "Capricorn";
        }
        else if (LO < 348.58f)
        {
            Zodiac = "Aquarius";
        }
        else
        {
            Zodiac = "Pisces";
        }
        // Only values above 360 are wrapped; a negative LO is still a valid Euler angle.
        if (LO > 360) { LO = LO - 360; }
        
        //球面座標を作る
        Quaternion Q_LO = Quaternion.Euler(0, -(float)LO, 0);//LO（経度）だけＹ軸回転
        Quaternion Q_LA = Quaternion.Euler(-(float)LA, 0, 0);//LA（緯度）だけＸ軸回転

        
        // This direction serves as longitude zero.
        Vector3 r_s_1 = transform.position - vernalEquinox.transform.position;//春分点から座標原点へのベクトル

        
        // The latitude tilt about X is applied first, then the longitude turn about Y.
        Vector3 r_s_2 = Q_LO * Q_LA * r_s_1;  //原点Oから経度に合う位置にある位置へ//→回転してる
        Vector3 r_s_3 = r_s_2.normalized * (float)DI;
        this.moon.transform.position = r_s_3 + earth.transform.position;
    }
    //小数第2位に丸めてリターン
    float round2(float x)
    {
        // For example, 3.14159 becomes 3.14.
        return Mathf.Round(x * 100.0f) / 100.0f;
    }
    //値を[0,1)に制約してリターン
    float normalize(double v)
    {
        // Removes the integer part, so 1.25 becomes 0.25. For negative input, Floor of -0.3 is -1,
        // which gives 0.7.
        v = v - Mathf.Floor((float)v);
        if (v < 0)
        {
            v++;
        }
        return (float)v;
    }
    
    //時間角
    void HourAngle()
    {
        double y2000 = JD - 2451545.0;
        // gmst is in hours and grows about 24.0657 hours per day since JD 2451545.0.
        double gmst = 18.697374558 + 24.06570982441908 * y2000;
        // Wraps to [0, 24) hours; the next line converts this at 15 degrees per hour.
        double gmst_in_day = (gmst / 24 - Mathf.Floor((float)gmst / 24)) * 24;
        double GMST = gmst_in_day / 24 * 360;
        Transform pointer = earth.transform.GetChild(0);
        // Resetting the rotation first keeps repeated calls from stacking rotations.
        earth.transform.rotation = Quaternion.identity;
        pointer.forward = vernalEquinox.transform.position - earth.transform.position;
        // The pointer is first aimed at the equinox marker, then turned back by GMST about Earth's
        // up axis.
        pointer.transform.RotateAround(earth.transform.position, earth.transform.up, (float)-GMST);
        // The pointer is a child of Earth, so this 23.5-degree tilt also tilts it.
        earth.transform.Rotate(23.5f, 0, 0);
    }
    


    /// <summary>
    /// The JD parameter hides the field, so this.JD is needed. Earth is placed before the Moon, as
    /// in Awake.
    /// </summary>
    public void ChangeDate(int y, int m, int d,double JD)
    {
        year = y;
        month = m;
        day = d;
        this.JD = JD;

        PlaceEarth();
        PlaceMoon();
        HourAngle();
    }

}
