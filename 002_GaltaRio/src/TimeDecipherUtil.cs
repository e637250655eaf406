/*
 * Turns the gap between now and a given time into a localized relative-time phrase, distinguishing
 * past from future. The times are counted in milliseconds from DateTime ticks.
 * GetTextCorrespondingToDiffInTime finds the largest unit that fits at least once in the absolute
 * gap, using GetElementsInTimeStamp, and takes that unit's count. It then returns the first entry
 * in a lazily built threshold list whose unit matches and whose inclusive count range holds the
 * count. Every threshold entry formats its past and future texts once, when it is constructed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class TimeDecipherUtil
{

    /// <summary>
    /// Built on the first read of mThresholdList and then reused. The texts inside it therefore
    /// reflect the Localizer state at that first use.
    /// </summary>
    private static List<TimeStampDisplayElement> m_privateThresholdList;

    private static List<TimeStampDisplayElement> mThresholdList
    {
        get
        {
            if (m_privateThresholdList == null)
            {
                InitTimeDecipherUtil();
            }
            return m_privateThresholdList;
        }
    }

    /// <summary>
    /// Entries are searched in insertion order, and the first range that holds the count wins. The
    /// order within each unit therefore decides overlaps.
    /// </summary>
    private static void InitTimeDecipherUtil()
    {
        m_privateThresholdList = new List<TimeStampDisplayElement>();

        // Count 0 of seconds is the "now" entry. Because it comes before the 0 to 60 range, a gap
        // under one second always picks it.
        m_privateThresholdList.Add(new TimeStampDisplayElement(eTimeElement.eElement_Second, new Vector2Int(0, 0), TimeStampDisplayElement.eDisplayCountType.eType_Single));
        m_privateThresholdList.Add(new TimeStampDisplayElement(eTimeElement.eElement_Second, new Vector2Int(0, 60), TimeStampDisplayElement.eDisplayCountType.eType_Few));
        m_privateThresholdList.Add(new TimeStampDisplayElement(eTimeElement.eElement_Minute, new Vector2Int(1, 1), TimeStampDisplayElement.eDisplayCountType.eType_Single));
        m_privateThresholdList.Add(new TimeStampDisplayElement(eTimeElement.eElement_Minute, new Vector2Int(2, 4), TimeStampDisplayElement.eDisplayCountType.eType_Few));
        // From here the minute entries pass a fixed number, so any count from 5 to 9 is worded
        // with 5, and 10 to 14 with 10.
        m_privateThresholdList.Add(new TimeStampDisplayElement(eTimeElement.eElement_Minute, new Vector2Int(5, 9), TimeStampDisplayElement.eDisplayCountType.eType_Numerical, 5));
        m_privateThresholdList.Add(new TimeStampDisplayElement(eTimeElement.eElement_Minute, new Vector2Int(10, 14), TimeStampDisplayElement.eDisplayCountType.eType_Numerical, 10));
        m_privateThresholdList.Add(new TimeStampDisplayElement(eTimeElement.eElement_Minute, new Vector2Int(15, 29), TimeStampDisplayElement.eDisplayCountType.eType_Numerical, 15));
        m_privateThresholdList.Add(new TimeStampDisplayElement(eTimeElement.eElement_Minute, new Vector2Int(30, 44), TimeStampDisplayElement.eDisplayCountType.eType_Numerical, 30));
        m_privateThresholdList.Add(new TimeStampDisplayElement(eTimeElement.eElement_Minute, new Vector2Int(45, 60), TimeStampDisplayElement.eDisplayCountType.eType_Numerical, 45));
        m_privateThresholdList.Add(new TimeStampDisplayElement(eTimeElement.eElement_Hour, new Vector2Int(1, 1), TimeStampDisplayElement.eDisplayCountType.eType_Single));
        // The count ranges end where the next unit takes over. For example, 24 hours is already 1
        // day, so the upper bounds mostly cannot be reached.
        m_privateThresholdList.Add(new TimeStampDisplayElement(eTimeElement.eElement_Hour, new Vector2Int(2, 24), TimeStampDisplayElement.eDisplayCountType.eType_Few));
        m_privateThresholdList.Add(new TimeStampDisplayElement(eTimeElement.eElement_Day, new Vector2Int(1, 1), TimeStampDisplayElement.eDisplayCountType.eType_Single));
        m_privateThresholdList.Add(new TimeStampDisplayElement(eTimeElement.eElement_Day, new Vector2Int(2, 6), TimeStampDisplayElement.eDisplayCountType.eType_Few));
        m_privateThresholdList.Add(new TimeStampDisplayElement(eTimeElement.eElement_Week, new Vector2Int(1, 1), TimeStampDisplayElement.eDisplayCountType.eType_Single));
        m_privateThresholdList.Add(new TimeStampDisplayElement(eTimeElement.eElement_Week, new Vector2Int(2, 4), TimeStampDisplayElement.eDisplayCountType.eType_Few));
        m_privateThresholdList.Add(new TimeStampDisplayElement(eTimeElement.eElement_Month, new Vector2Int(1, 1), TimeStampDisplayElement.eDisplayCountType.eType_Single));
        m_privateThresholdList.Add(new TimeStampDisplayElement(eTimeElement.eElement_Month, new Vector2Int(2, 12), TimeStampDisplayElement.eDisplayCountType.eType_Few));
        m_privateThresholdList.Add(new TimeStampDisplayElement(eTimeElement.eElement_Year, new Vector2Int(1, 1), TimeStampDisplayElement.eDisplayCountType.eType_Single));
        m_privateThresholdList.Add(new TimeStampDisplayElement(eTimeElement.eElement_Year, new Vector2Int(2, 10), TimeStampDisplayElement.eDisplayCountType.eType_Few));
        m_privateThresholdList.Add(new TimeStampDisplayElement(eTimeElement.eElement_Decade, new Vector2Int(1, 1), TimeStampDisplayElement.eDisplayCountType.eType_Single));
        m_privateThresholdList.Add(new TimeStampDisplayElement(eTimeElement.eElement_Decade, new Vector2Int(2, 10), TimeStampDisplayElement.eDisplayCountType.eType_Few));
        m_privateThresholdList.Add(new TimeStampDisplayElement(eTimeElement.eElement_Century, new Vector2Int(1, 1), TimeStampDisplayElement.eDisplayCountType.eType_Single));
        m_privateThresholdList.Add(new TimeStampDisplayElement(eTimeElement.eElement_Century, new Vector2Int(2, 10), TimeStampDisplayElement.eDisplayCountType.eType_Few));
        m_privateThresholdList.Add(new TimeStampDisplayElement(eTimeElement.eElement_Millenium, new Vector2Int(1, 1), TimeStampDisplayElement.eDisplayCountType.eType_Single));
        m_privateThresholdList.Add(new TimeStampDisplayElement(eTimeElement.eElement_Millenium, new Vector2Int(2, 9), TimeStampDisplayElement.eDisplayCountType.eType_Few));
        // Open-ended last entry that catches any millennium count of 10 or more.
        m_privateThresholdList.Add(new TimeStampDisplayElement(eTimeElement.eElement_Millenium, new Vector2Int(10, int.MaxValue), TimeStampDisplayElement.eDisplayCountType.eType_Many));
    }

    /// <summary>
    /// Being nested in the class, this type takes precedence over UnityEngine.Vector2Int for the
    /// code here. In this file x and y form an inclusive count range.
    /// </summary>
    public struct Vector2Int
    {

        public int x, y;
        public Vector2Int(int X, int Y)
        {
            x = X;
            y = Y;
        }
    }

    /// <summary>
    /// The order matters: GetElementsInTimeStamp uses the numeric value as the number of
    /// multiplication steps, and the search loop visits units in this ascending order.
    /// </summary>
    public enum eTimeElement
    {
        eElement_Second,            //0
        eElement_Minute,            //1
        eElement_Hour,              //2
        eElement_Day,               //3
        eElement_Week,              //4
        eElement_Month,             //5
        eElement_Year,              //6
        eElement_Decade,            //7
        eElement_Century,           //8
        eElement_Millenium,         //9
    }

    /// <summary>
    /// One threshold entry, which holds the unit, its count range and the past and future texts
    /// formatted when the entry is created.
    /// </summary>
    public struct TimeStampDisplayElement
    {
        public enum eDisplayCountType
        {
            eType_Single,
            eType_Few,
            eType_Many,
            eType_Numerical,
        }

        public eTimeElement mTimeElement;
        public Vector2Int mThresholdMinMax;
        string mPastTextToDisplay;
        string mFutureTextToDisplay;

        /// <summary>
        /// A zero number with Second and Single gives the localized "now" text for both directions.
        /// Every other combination formats a base string chosen by type, with the unit word as {0}
        /// and the number as {1}. For Single and Few the number defaults to 0, so "0" is passed as
        /// {1}.
        /// </summary>
        public TimeStampDisplayElement(eTimeElement element, Vector2Int thresholdMinMax, eDisplayCountType type, int number = 0)
        {
            mTimeElement = element;
            mThresholdMinMax = thresholdMinMax;
            mPastTextToDisplay = string.Empty;
            mFutureTextToDisplay = string.Empty;
            string pastBaseString = string.Empty;
            string futureBaseString = string.Empty;
            string timeElementString = string.Empty;
            if(number == 0 && element == eTimeElement.eElement_Second && type == eDisplayCountType.eType_Single)
            {
                pastBaseString = Localizer.GetText("TimeThreshold_Base_Now");
                futureBaseString = Localizer.GetText("TimeThreshold_Base_Now");
            }
            else
            {
                SetPastFutureBaseString(type, out pastBaseString, out futureBaseString);
                SetTimeElementString(element, type, out timeElementString);
                string numberString = number.ToString();
                pastBaseString = string.Format(pastBaseString, timeElementString, numberString);
                futureBaseString = string.Format(futureBaseString, timeElementString, numberString);
            }
            mPastTextToDisplay = pastBaseString;
            mFutureTextToDisplay = futureBaseString;
        }

        /// <summary>
        /// Passing true gives the future text, and false gives the past text.
        /// </summary>
        public string GetTextToDisplay(bool future)
        {
            return future ? mFutureTextToDisplay : mPastTextToDisplay;
        }

        /// <summary>
        /// Picks the localized base format pair for the count type; an unknown type gets the error
        /// text for both directions.
        /// </summary>
        void SetPastFutureBaseString(eDisplayCountType type, out string pastBaseString, out string futureBaseString)
        {
            switch (type)
            {
                case eDisplayCountType.eType_Single:
                    pastBaseString = Localizer.GetText("TimeThreshold_Base_SinglePast");
                    futureBaseString = Localizer.GetText("TimeThreshold_Base_SingleFuture");
                    break;
                case eDisplayCountType.eType_Few:
                    pastBaseString = Localizer.GetText("TimeThreshold_Base_FewPast");
                    futureBaseString = Localizer.GetText("TimeThreshold_Base_FewFuture");
                    break;
                case eDisplayCountType.eType_Many:
                    pastBaseString = Localizer.GetText("TimeThreshold_Base_ManyPast");
                    futureBaseString = Localizer.GetText("TimeThreshold_Base_ManyFuture");
                    break;
                case eDisplayCountType.eType_Numerical:
                    pastBaseString = Localizer.GetText("TimeThreshold_Base_NumericalPast");
                    futureBaseString = Localizer.GetText("TimeThreshold_Base_NumericalFuture");
                    break;
                default:
                    pastBaseString = Localizer.GetText("TimeThreshold_Error");
                    futureBaseString = Localizer.GetText("TimeThreshold_Error");
                    break;
            }
        }

        /// <summary>
        /// Single uses the singular unit word, and Few, Many and Numerical use the plural.
        /// </summary>
        void SetTimeElementString(eTimeElement element, eDisplayCountType type, out string timeElementString)
        {
            switch (element)
            {
                case eTimeElement.eElement_Second:
                    timeElementString =  type == eDisplayCountType.eType_Single ? Localizer.GetText("TimeThreshold_Second") : Localizer.GetText("TimeThreshold_Seconds");
                    break;
                case eTimeElement.eElement_Minute:
                    timeElementString = type == eDisplayCountType.eType_Single ? Localizer.GetText("TimeThreshold_Minute") : Localizer.GetText("TimeThreshold_Minutes");
                    break;
                case eTimeElement.eElement_Hour:
                    timeElementString = type == eDisplayCountType.eType_Single ? Localizer.GetText("TimeThreshold_Hour") : Localizer.GetText("TimeThreshold_Hours");
                    break;
                case eTimeElement.eElement_Day:
                    timeElementString = type == eDisplayCountType.eType_Single ? Localizer.GetText("TimeThreshold_Day") : Localizer.GetText("TimeThreshold_Days");
                    break;
                case eTimeElement.eElement_Week:
                    timeElementString = type == eDisplayCountType.eType_Single ? Localizer.GetText("TimeThreshold_Week") : Localizer.GetText("TimeThreshold_Weeks");
                    break;
                case eTimeElement.eElement_Month:
                    timeElementString = type == eDisplayCountType.eType_Single ? Localizer.GetText("TimeThreshold_Month") : Localizer.GetText("TimeThreshold_Months");
                    break;
                case eTimeElement.eElement_Year:
                    timeElementString = type == eDisplayCountType.eType_Single ? Localizer.GetText("TimeThreshold_Year") : Localizer.GetText("TimeThreshold_Years");
                    break;
                case eTimeElement.eElement_Decade:
                    timeElementString = type == eDisplayCountType.eType_Single ? Localizer.GetText("TimeThreshold_Decade") : Localizer.GetText("TimeThreshold_Decades");
                    break;
                case eTimeElement.eElement_Century:
                    timeElementString = type == eDisplayCountType.eType_Single ? Localizer.GetText("TimeThreshold_Century") : Localizer.GetText("TimeThreshold_Centurys");
                    break;
                case eTimeElement.eElement_Millenium:
                    timeElementString = type == eDisplayCountType.eType_Single ? Localizer.GetText("TimeThreshold_Millenium") : Localizer.GetText("TimeThreshold_Millenia");
                    break;
                default:
                    timeElementString = string.Empty;
                    break;
            }
        }
    }

    /// <summary>
    /// Divides a millisecond span by the length of one unit and floors the result. The length is
    /// built step by step, up to the unit's enum value: 1000 for a second, times 60 for a minute,
    /// 60 for an hour, 24 for a day, 7 for a week, 4.33 for a month, 12 for a year, and 10 each for
    /// a decade, a century and a millennium. For example, 150,000 ms counted in minutes is 150,000
    /// / 60,000 = 2.5, which floors to 2.
    /// </summary>
    public static long GetElementsInTimeStamp(long timestamp, eTimeElement elementRequiredIn)
    {
        double elementDenominatorToCompareWith = 1.0;
        int i = (int)elementRequiredIn;
        // A negative enum value skips every step, so the divisor stays 1.0.
        if (i >= 0)
        {
            elementDenominatorToCompareWith = 1000;
        }
        if (i >= 1)
        {
            elementDenominatorToCompareWith = elementDenominatorToCompareWith * (double)60;
        }
        if (i >= 2)
        {
            elementDenominatorToCompareWith = elementDenominatorToCompareWith * (double)60;
        }
        if (i >= 3)
        {
            elementDenominatorToCompareWith = elementDenominatorToCompareWith * (double)24;
        }
        if (i >= 4)
        {
            elementDenominatorToCompareWith = elementDenominatorToCompareWith * (double)7;
        }
        if (i >= 5)
        {
            // 4.33f is widened from float, so a month is about 2,618,783,954 ms, slightly below
            // 604,800,000 times 4.33. A year, 12 months, is about 31,425,407,447 ms, or roughly
            // 363.7 days.
            elementDenominatorToCompareWith = elementDenominatorToCompareWith * 4.33f;
        }
        if (i >= 6)
        {
            elementDenominatorToCompareWith = elementDenominatorToCompareWith * (double)12;
        }
        if (i >= 7)
        {
            elementDenominatorToCompareWith = elementDenominatorToCompareWith * (double)10;
        }
        if (i >= 8)
        {
            elementDenominatorToCompareWith = elementDenominatorToCompareWith * (double)10;
        }
        if (i >= 9)
        {
            elementDenominatorToCompareWith = elementDenominatorToCompareWith * (double)10;
        }
        // The quotient passes through float before flooring, and FloorToInt returns an int, so the
        // result is limited to float precision and int range.
        return Mathf.FloorToInt((float)(timestamp / elementDenominatorToCompareWith));
    }

    public static string GetTextCorrespondingToDiffInTime(System.DateTime timeToCompareWith)
    {
        // DateTime ticks are 100 ns units counted from year 1, so this is milliseconds since that
        // origin, the same scale the comparison uses for now.
        long timeStamp = timeToCompareWith.Ticks / TimeSpan.TicksPerMillisecond;

        return GetTextCorrespondingToDiffInTime(timeStamp);
    }

    /// <summary>
    /// On a parse failure TryParse sets its output to DateTime.MinValue and overwrites the initial
    /// Now. A null or unparseable string is therefore measured from year 1 and lands in the
    /// millennium entries.
    /// </summary>
    public static string GetTextCorrespondingToDiffInTime(string time)
    {
        System.DateTime pastTime = System.DateTime.Now;
        try
        {
            System.DateTime.TryParse(time, out pastTime);
        }
        catch (Exception)
        {

        }

        long timeStammp = pastTime.Ticks / TimeSpan.TicksPerMillisecond;

        return GetTextCorrespondingToDiffInTime(timeStammp);
    }

    public static string GetTextCorrespondingToDiffInTime(long timeStampToCompareWith)
    {
        // Local now in the same millisecond scale. A positive difference means the given time is
        // in the past.
        long currentTimeStamp = System.DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
        long diffInTimeStamp = currentTimeStamp - timeStampToCompareWith;
        // The absolute value goes through float, so gaps above 2^24 ms, about 4.7 hours, are
        // rounded to float precision before the units are counted.
        long absDiffTimeStamp = (long)Mathf.Abs((float)diffInTimeStamp);

        eTimeElement upperElement = eTimeElement.eElement_Second;
        long numberOfUnderElements = 0;

        Array timeElementValues = Enum.GetValues(typeof(eTimeElement));

        // Each unit with a non-zero count replaces the previous one, so the loop ends with the
        // largest unit that fits at least once. For a 90,000 ms gap, seconds count 90 and minutes
        // count 1, while hours count 0, so the result is Minute with count 1. A gap under 1000 ms
        // leaves Second with count 0.
        for (int i = 0; i < timeElementValues.Length; i++)
        {
            eTimeElement tempElement = (eTimeElement)timeElementValues.GetValue(i);
            long numOfTempUnderElementsInTimeStamp = GetElementsInTimeStamp(absDiffTimeStamp, tempElement);
            if (numOfTempUnderElementsInTimeStamp != 0)
            {
                upperElement = tempElement;
                numberOfUnderElements = numOfTempUnderElementsInTimeStamp;
            }
        }

        // Keeps the list order, so within the unit the entries are tested in the order they were
        // added.
        List<TimeStampDisplayElement> thresholdsForLargestNonZeroElement = mThresholdList.FindAll(x => x.mTimeElement == upperElement);

        if (thresholdsForLargestNonZeroElement != null && thresholdsForLargestNonZeroElement.Count != 0)
        {
            for (int i = 0; i < thresholdsForLargestNonZeroElement.Count; i++)
            {
                TimeStampDisplayElement tempTimeStampElement = thresholdsForLargestNonZeroElement[i];

                // The range bounds are inclusive. For example, 7 minutes falls in the 5 to 9
                // entry, and 3 hours falls in the 2 to 24 entry.
                if (numberOfUnderElements >= tempTimeStampElement.mThresholdMinMax.x && numberOfUnderElements <= tempTimeStampElement.mThresholdMinMax.y)
                {
                    string stringToReturn = string.Empty;
                    // An exactly zero difference returns an empty string even though the "now"
                    // entry matched. Otherwise a given time later than now picks the future text.
                    if (diffInTimeStamp != 0)
                    {
                        stringToReturn = tempTimeStampElement.GetTextToDisplay(diffInTimeStamp < 0);
                    }
                    return stringToReturn;
                }
            }
        }
        // When no range holds the count, the raw key string is returned without localization.
        return "TimeThreshold_Error";
    }
}
