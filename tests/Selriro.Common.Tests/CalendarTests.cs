using System;
using System.Globalization;
using Selriro.Common.Calculations;
using Xunit;

namespace Selriro.Common.Tests
{
    public class CalendarTests
    {
        // J14
        [Fact]
        public void G2HGivesTheHebrewDate()
        {
            Assert.Equal("4/3/5787", HebCalendar.G2H(new DateTime(2026, 12, 13)));
            Assert.Equal("1/1/5787", HebCalendar.G2H(new DateTime(2026, 9, 12)));
            Assert.Equal("6/1/5784", HebCalendar.G2H(new DateTime(2024, 2, 10)));
            Assert.Equal("7/14/5785", HebCalendar.G2H(new DateTime(2025, 3, 14)));
        }

        [Fact]
        public void G2HAgreesWithTheHebrewCalendarOverYears()
        {
            HebrewCalendar hebrew = new HebrewCalendar();
            for (DateTime date = new DateTime(2000, 1, 1); date < new DateTime(2045, 1, 1); date = date.AddDays(5))
            {
                int year = hebrew.GetYear(date);
                int month = hebrew.GetMonth(date);
                // Common years skip month 6 here
                if (!hebrew.IsLeapYear(year) && month >= 6)
                    month++;
                Assert.Equal(month + "/" + hebrew.GetDayOfMonth(date) + "/" + year, HebCalendar.G2H(date));
            }
        }

        [Fact]
        public void HagDaysCountsHolidaysAndSaturdaysInARow()
        {
            HebCalendar.GetHagim();
            HebCalendar.GetHagim();
            Assert.True(HebCalendar.m_Holidays.Count > 150);

            // Dates of 5799, in the table while the current Hebrew year is 5780 to 5799
            // Rosh Hashana on Thursday 30 September and Friday 1 October 2038, then Saturday
            Assert.Equal(3, HebCalendar.HagDays(new DateTime(2038, 9, 30)));
            // Pesach on Saturday 9 April 2039 counts once; its seventh day, Friday 15 April, and Saturday
            Assert.Equal(1, HebCalendar.HagDays(new DateTime(2039, 4, 9)));
            Assert.Equal(2, HebCalendar.HagDays(new DateTime(2039, 4, 15)));
            // 9 Av on Saturday 30 July 2039 moves to Sunday; 5 Iyar on Friday 29 April moves to Thursday
            Assert.Equal(2, HebCalendar.HagDays(new DateTime(2039, 7, 30)));
            Assert.Equal(1, HebCalendar.HagDays(new DateTime(2039, 4, 28)));
            Assert.Equal(0, HebCalendar.HagDays(new DateTime(2039, 4, 29)));
            Assert.Equal(0, HebCalendar.HagDays(new DateTime(2039, 6, 14)));
        }
    }
}
