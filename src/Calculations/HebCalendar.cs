/*
 * Converts between Gregorian and Hebrew calendar dates, and keeps a static table of holiday dates
 * used to count runs of consecutive days off. Tishrei1 turns a Hebrew year into the Gregorian date
 * of its first day by counting months from a fixed epoch. LengthOfYear, HebToGreg and GregToHeb
 * build on it, and G2H exposes the Gregorian-to-Hebrew direction as a month/day/year string.
 * GetHagim must run before HagDays, because it fills m_Holidays for twenty Hebrew years starting
 * at the current one; until then HagDays counts only Saturdays. All state is static and shared by
 * every caller.
 */
using System; 
using System.Collections.Generic; 
using Selriro.Common.ClassesDefinition; 

namespace Selriro.Common.Calculations
{
    public class HebCalendar
    {
        // this holds the gregorian dates of the holidays and the number of days each one counts
        public static Dictionary<DateTime, int> m_Holidays = new Dictionary<DateTime, int>();

        // this holds all the major holidays for a year
        private static Dictionary<KeyValuePair<int, int>, int> m_Hagim =
            new Dictionary<KeyValuePair<int, int>, int>
            {
                 {new KeyValuePair<int,int>(9, 11), 1},
                 {new KeyValuePair<int,int>(1, 00), 1},
                 {new KeyValuePair<int,int>(2, 00), 1},
                 {new KeyValuePair<int,int>(10, 00), 1},
                 {new KeyValuePair<int,int>(15, 00), 1},
                 {new KeyValuePair<int,int>(22, 00), 1},
                 {new KeyValuePair<int,int>(15, 7), 1},
                 {new KeyValuePair<int,int>(21, 7), 1},
                 {new KeyValuePair<int,int>(5, 8), 1},
                 {new KeyValuePair<int,int>(6, 9), 1}
            };

        /**********************************************************************
         * counts the holiday and saturday days that follow each other
         * starting at the given date
         **********************************************************************/
        public static int HagDays(DateTime gregDate)
        {
            // Each pass adds the holiday count for gregDate and steps one day, then checks the
            // possibly advanced date for Saturday in the same pass; the loop stops on the first
            // day that is neither. Example: a holiday worth 1 on a Friday gives 1, Saturday makes
            // it 2, and a plain Sunday ends the loop with 2. A plain weekday input returns 0.
            int rc = 0;
            bool flag = false;

            TimeSpan day = new TimeSpan(24, 00, 00);
            do
            {
                flag = false;
                // every time a holiday is encountered set the rc to 1 and adwance a day. if the day is saturday,
                // same thing
                //check every day if it in the holiday yet
                if (m_Holidays.ContainsKey(gregDate))
                {
                    rc += m_Holidays[gregDate];
                    gregDate = gregDate.AddDays(1);
                    flag = true;
                }
                if (gregDate.DayOfWeek == DayOfWeek.Saturday)
                {
                    rc++;
                    gregDate = gregDate.AddDays(1);
                    flag = true;
                }
            } while (flag == true);

            return rc;
        }

        private static bool TryParse(object inValue, out int outValue)
        {
            // Null input, or text that int.TryParse rejects, gives false with outValue 0; any
            // other object is parsed through its ToString.
            bool rc = false;
            outValue = 0;

            if ((inValue != null) && (int.TryParse(inValue.ToString(), out outValue)))
            {
                rc = true;
            }

            return rc;
        }

        // read the holidays of the current and the next years
        public static void GetHagim()
        {
            // The table is filled only once, so the covered range stays tied to the year of the
            // first call.
            if (m_Holidays.Count == 0)
            {
                // G2H returns month/day/year, so index 2 is the Hebrew year; if it fails to parse,
                // the table stays empty.
                string dateH = G2H(DateTime.Now);
                int nextYears = 20;

                int year = 0;
                if (!TryParse(dateH.Split('/')[2], out year))
                {
                    return;
                }
                //get all the dates for the current year and for the next years (20 years) too
                for (int y = year, z = year + nextYears; y < z; y++)
                {
                    foreach (KeyValuePair<KeyValuePair<int, int>, int> hag in m_Hagim)
                    {
                        // The key's Value is passed as the month and its Key as the day; the
                        // indexer overwrites if two entries map to the same Gregorian date.
                        m_Holidays[HebToGreg(y, hag.Key.Value, hag.Key.Key)] = hag.Value;
                    }
                }
            }
        }



        /**********************************************************************
         * calculates the number of months from the first molad to the current
         * month
         **********************************************************************/
        private static int MonSinceFirstMolad(int nYearH)
        {
            nYearH = nYearH - 1;  //it dosent count the year we are now in
            // Only completed years are counted, and each full 19-year cycle holds 235 months.
            int nMonths = (int)Math.Floor((double)nYearH / (double)19) * 235;
            nYearH = nYearH % 19;
            nMonths = nMonths + (12 * nYearH);
            // Within the partial cycle each year adds 12 months, plus one for every leap year
            // already passed. Example for 5784: 5783 gives 304 cycles = 71440 months; remainder 7
            // adds 84 plus 2, giving 71526.
            if (nYearH >= 17)
            {
                nMonths = nMonths + 6;
            }
            else if (nYearH >= 14)
            {
                nMonths = nMonths + 5;
            }
            else if (nYearH >= 11)
            {
                nMonths = nMonths + 4;
            }
            else if (nYearH >= 8)
            {
                nMonths = nMonths + 3;
            }
            else if (nYearH >= 6)
            {
                nMonths = nMonths + 2;
            }
            else if (nYearH >= 3)
            {
                nMonths = nMonths + 1;
            }
            return (nMonths);
        }

        /**********************************************************************
         * checks if year is leap year
         **********************************************************************/
        private static bool IsLeapYear(int nYearH)
        {
            // Remainders 0, 3, 6, 8, 11, 14 and 17 are the 13-month years; for example, 5784 % 19
            // = 8 is leap.
            switch (nYearH % 19)
            {
                case 3:
                case 6:
                case 8:
                case 11:
                case 14:
                case 17:
                case 0:
                    return (true);
                default:
                    return (false);
            }
        }


        /**********************************************************************
         * calculates our 1 tishrei instance in gregorian time
         **********************************************************************/
        private static DateTime Tishrei1(int nYearH)
        {
            // Each month adds 29 days, 12 hours and 793 parts, with 1080 parts to the hour; 204
            // parts, 5 hours and 2 days are added once.
            int nMonths = MonSinceFirstMolad(nYearH);
            // nOrigol is the parts left within the hour, and nhalakim is the whole hours carried
            // out of them; integer division already floors.
            int nOrigol = ((793 * nMonths) + 204) % 1080;
            int nhalakim = (int)Math.Floor((double)(((793 * nMonths) + 204) / 1080));
            int nHoldout = nhalakim + (12 * nMonths) + 5;
            // nHours takes the whole days carried out of the hours, and nHoldout keeps the hour
            // within the day; adding 29 days per month keeps nHours a day count despite its name.
            int nHours = (int)Math.Floor((double)nHoldout / 24);
            nHoldout = nHoldout % 24;
            nHours += 29 * nMonths;
            nHours += 2;

            int nDayofWeek = nHours % 7;
            // The first two branches test the weekday and the time of day in parts (hour * 1080 +
            // parts) against thresholds, and whether this year or the previous one is leap; each
            // moves the result forward a fixed number of days.
            if (!IsLeapYear(nYearH) && (nDayofWeek == 3) && ((nHoldout * 1080 + nOrigol) >= 9924))
            {
                nDayofWeek = 5; nHours += 2;
            }
            else if (IsLeapYear(nYearH - 1) && (nDayofWeek == 2) && ((nHoldout * 1080 + nOrigol) >= 16789))
            {
                nDayofWeek = 3; nHours++;
            }
            else
            {
                // Otherwise an hour of 18 or later moves one day on, and landing on weekday 1, 4
                // or 6 moves one more, so no branch ends on 1, 4 or 6.
                if (nHoldout >= 18) { nDayofWeek++; nDayofWeek = nDayofWeek % 7; nHours++; }
                if (nDayofWeek == 1 || nDayofWeek == 4 || nDayofWeek == 6)
                {
                    nDayofWeek++; nDayofWeek = nDayofWeek % 7; nHours++;
                }
            }
            // Rebasing the day count onto midnight of 1900-01-01 gives dates with no time of day.
            nHours -= 2067025;
            DateTime rc = Convert.ToDateTime("1900-01-01");
            rc = rc.AddDays(nHours);

            return rc;
        }

        private static int LengthOfYear(int nYearH)
        {

            // The year length is the gap between consecutive first days; callers treat 353 and 383
            // as short, 355 and 385 as long, and anything else as regular.
            DateTime a = Tishrei1(nYearH);
            DateTime b = Tishrei1(nYearH + 1);
            int nTotalday = (b - a).Days;

            return (nTotalday);
        }

        /**********************************************************************************
         * converst hebrew date to gregorian date
         **********************************************************************************/
        private static DateTime HebToGreg(int nYearH, int nMonthH, int nDateH)
        {
            int nMonthlen = 30;
            bool bLeapyr = IsLeapYear(nYearH);
            int nTotalday = LengthOfYear(nYearH);
            bool bshort = (nTotalday == 353) || (nTotalday == 383);
            bool blong = (nTotalday == 355) || (nTotalday == 385);
            DateTime dTishrei1 = Tishrei1(nYearH);
            // The loop adds the lengths of months 1 through nMonthH, so a month of 0 adds nothing
            // and the day counts from the first of Tishrei. Example, in a regular non-leap year
            // with month 7: 30+29+30+29+30+0+29 = 177 days, so day 15 is Tishrei1 + 191.
            for (int i = 1; i <= nMonthH; i++)
            {
                switch (i)
                {
                    case 1:
                    case 5:
                    case 8:
                    case 10:
                    case 12:
                        nMonthlen = 30;
                        break;
                    case 4:
                    case 7:
                    case 9:
                    case 11:
                    case 13:
                        nMonthlen = 29;
                        break;
                    case 6:
                        // In a non-leap year, month 6 adds 0 days, so it is skipped.
                        nMonthlen = bLeapyr ? 30 : 0;
                        break;
                    case 2:
                        // Month 2 gains a day in long years, and month 3 loses one in short years.
                        nMonthlen = blong ? 30 : 29;
                        break;
                    case 3:
                        nMonthlen = bshort ? 29 : 30;
                        break;
                }
                dTishrei1 = dTishrei1.AddDays(nMonthlen);
            }
            dTishrei1 = dTishrei1.AddDays(nDateH - 1);

            // A month 11, day 9 that falls on Saturday moves to Sunday.
            if ((nMonthH == 11) && (nDateH == 9) && (dTishrei1.DayOfWeek == DayOfWeek.Saturday))
                dTishrei1 = dTishrei1.AddDays(1);
            // Month 8, day 5 moves back to Thursday from Friday or Saturday, and forward to
            // Tuesday from Sunday or Monday; other weekdays stay.
            if ((nMonthH == 8) && (nDateH == 5))
            {
                int dayfix = 0;
                switch (dTishrei1.DayOfWeek)
                {
                    case DayOfWeek.Friday: dayfix = -1; break;
                    case DayOfWeek.Saturday: dayfix = -2; break;
                    case DayOfWeek.Sunday: dayfix = 2; break;
                    case DayOfWeek.Monday: dayfix = 1; break;
                }
                dTishrei1 = dTishrei1.AddDays(dayfix);
            }
            // Month 8, day 4 moves back to Wednesday from Thursday, Friday or Saturday, and
            // forward to Monday from Sunday.
            if ((nMonthH == 8) && (nDateH == 4))
            {
                int dayfix = 0;
                switch (dTishrei1.DayOfWeek)
                {
                    case DayOfWeek.Thursday: dayfix = -1; break;
                    case DayOfWeek.Friday: dayfix = -2; break;
                    case DayOfWeek.Saturday: dayfix = -3; break;
                    case DayOfWeek.Sunday: dayfix = 1; break;
                }
                dTishrei1 = dTishrei1.AddDays(dayfix);
            }

            return (dTishrei1);
        }

        /**********************************************************************
         * converts gregorian date to hebrew, and send by referense
         **********************************************************************/
        private static string GregToHeb(ref int nYearH, ref int nMonthH, ref int nDateH)
        {
            // On entry the ref arguments hold a Gregorian year, month and day. On return they hold
            // the Hebrew year, the month (1 = Tishrei, numbered as in FormatDateH) and the day,
            // and the same values come back as a month/day/year string.
            int nMonthlen = 30;
            int numdays; //the amount of days left to get form bDate
            int nTotalday;
            bool bshort, blong, bleap;
            DateTime tishri1; //the date of the first tishri of a certain hebrew year

            DateTime datemini1900 = Convert.ToDateTime("1900-01-01");  //date minis 1900
            int daysinhebyear = 29 * 12;
            int totalnumdays;
            DateTime bDate = Convert.ToDateTime(nYearH.ToString() + "-" + nMonthH.ToString() + "-" + nDateH.ToString());

            totalnumdays = (bDate - datemini1900).Days;
            totalnumdays = totalnumdays + 2067025; //number of days not a leap year. from jan 1st of the year 0
            // Dividing by 29 * 12 days per year only estimates the year; the loops below correct
            // the estimate in either direction.
            nYearH = (int)Math.Floor((double)totalnumdays / (double)daysinhebyear) + 1;
            tishri1 = Tishrei1(nYearH);
            if (SameDate(tishri1, bDate))
            {
                nMonthH = 1;
                nDateH = 1;
            }
            else
            {
                if (tishri1 < bDate) //if the beginning of the year is smaller than the date we check
                {
                    // Steps forward while the next year's first day is not after bDate, so nYearH
                    // ends as the year containing it.
                    while (Tishrei1(nYearH + 1) <= bDate) //find the correct year
                    {
                        nYearH++;
                    }
                }
                else
                {
                    // Steps back until the year's first day is on or before bDate.
                    nYearH -= 1;
                    while (Tishrei1(nYearH) > bDate) //find the correct year
                    {
                        nYearH -= 1;
                    }
                }
                // numdays is the zero-based day offset within the year, used up month by month
                // below.
                numdays = (bDate - Tishrei1(nYearH)).Days;
                nTotalday = LengthOfYear(nYearH);
                bshort = (nTotalday == 353) || (nTotalday == 383); // if the year is shorter or longer than usual
                blong = (nTotalday == 355) || (nTotalday == 385);  // we have to change the month length
                bleap = IsLeapYear(nYearH); // if this year is leap year
                nMonthH = 1;
                do
                {
                    switch (nMonthH)
                    {
                        case 1:
                        case 5:
                        // Unlike in HebToGreg, month 6 is 30 days here; in non-leap years it is
                        // never visited, because month 5 jumps to 7.
                        case 6:
                        case 8:
                        case 10:
                        case 12:
                            nMonthlen = 30;
                            break;
                        case 4:
                        case 7:
                        case 9:
                        case 11:
                        case 13:
                            nMonthlen = 29;
                            break;
                        case 2:
                            nMonthlen = blong ? 30 : 29;
                            break;
                        case 3:
                            nMonthlen = bshort ? 29 : 30;
                            break;
                    }
                    if (numdays >= nMonthlen)
                    {
                        // Example, in a regular non-leap year with numdays 150: 30, 29, 30 and 29
                        // leave 32, then month 5 takes 30, leaving 2, and jumps to 7, so the
                        // result is month 7, day 3.
                        if (!bleap && (nMonthH == 5)) { nMonthH += 2; } else { nMonthH++; } //moving to next month
                        numdays -= nMonthlen; //computing the remaining days
                    }
                    else
                    {
                        break;
                    }
                } while (true);
                nDateH = numdays + 1;
            }

            return (nMonthH + "/" + nDateH + "/" + nYearH);
        }

        private static bool SameDate(DateTime d1, DateTime d2)
        {
            // Only the calendar day is compared, so different times of day still match.
            return (d1.Year == d2.Year &&
                    d1.Month == d2.Month &&
                    d1.Day == d2.Day);
        }

        /**********************************************************************************
        * formats the date as 
        * in: 1/1/5772 out: Tishrei 1, 5772
        * 
        **********************************************************************************/
        private static string FormatDateH(string cDate)
        {
            string[] dateParts = cDate.Split('/');
            string rc = "";

            // A month outside 1 to 13 leaves the name empty, and month 7 parses the year to choose
            // between Adar and Adar B.
            switch (dateParts[0])
            {
                case "1":
                    rc = "Tishrei";
                    break;
                case "2":
                    rc = "Cheshvan";
                    break;
                case "3":
                    rc = "Kislev";
                    break;
                case "4":
                    rc = "Teves";
                    break;
                case "5":
                    rc = "Shevat";
                    break;
                case "6":
                    rc = "Adar A";
                    break;
                case "7":
                    rc = IsLeapYear(int.Parse(dateParts[2])) ? "Adar B" : "Adar";
                    break;
                case "8":
                    rc = "Nisan";
                    break;
                case "9":
                    rc = "Iyar";
                    break;
                case "10":
                    rc = "Sivan";
                    break;
                case "11":
                    rc = "Tamuz";
                    break;
                case "12":
                    rc = "Av";
                    break;
                case "13":
                    rc = "Elul";
                    break;
            }

            rc = rc + " " + dateParts[1] + ", " + dateParts[2];

            return (rc);
        }

        // converts a gregorian date to a hebrew date as month/day/year
        public static string G2H(DateTime dateG)
        {
            int hY = dateG.Year;
            int hM = dateG.Month;
            int hD = dateG.Day;

            // The Gregorian parts go in through the ref arguments and are overwritten with Hebrew
            // ones; only the returned string is used.
            return (GregToHeb(ref hY, ref hM, ref hD));
        }

    }

}
