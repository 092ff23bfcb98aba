using System;
using System.Globalization;

namespace Components
{
    /// <summary>
    /// Calendar settings shared by the date controls. The host program sets IsGregorianDate;
    /// by default it is false and dates follow the Persian calendar.
    /// </summary>
    public static class CMP
    {
        public static bool IsGregorianDate = false;

        /// <summary>
        /// Today as "yyyy/MM/dd", read afresh on each call: Persian unless IsGregorianDate is set.
        /// Its leading characters fill a short year to four digits.
        /// </summary>
        public static string xCurrentDate
        {
            get
            {
                DateTime now = DateTime.Now;
                if (IsGregorianDate)
                    return now.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
                PersianCalendar pc = new PersianCalendar();
                return pc.GetYear(now).ToString("0000") + "/" + pc.GetMonth(now).ToString("00") + "/"
                    + pc.GetDayOfMonth(now).ToString("00");
            }
        }
    }
}
