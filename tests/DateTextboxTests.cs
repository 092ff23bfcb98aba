/*
 * Tests obneniaDateTextbox through its inner boxes tbYear, tbMonth and tbDay, and tests
 * CMP.xCurrentDate. Tests that need focus or validation first put the box on a shown form with
 * Forms.Show, press keys with Forms.Press, and validate with Forms.Validate, which closes and
 * counts any error boxes. CMP.IsGregorianDate is static and shared by every test, so each test
 * that sets it restores false in a finally block.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Xunit;

namespace Components.Tests
{
    public class DateTextboxTests
    {
        [Fact]
        public void DateAndTextReadBackPaddedAndRaiseTextChangedOnlyOnChange()
        {
            obneniaDateTextbox box = new obneniaDateTextbox();
            // Month and day are expected back padded to two digits.
            box.Date = "1402/5/3";
            Assert.Equal("1402/05/03", box.Date);

            // A date without a day leaves tbDay empty, and Text keeps the trailing slash, giving
            // "1402/05/".
            box.Date = "1402/5";
            Assert.Equal("", box.tbDay.Text);
            Assert.Equal("1402/05/", box.Text);

            // Without a year, Date reads back empty even though month and day were given.
            box.Date = "/5/3";
            Assert.Equal("", box.Date);

            int changes = 0;
            box.TextChanged += (s, e) => changes++;
            box.Text = "1402/05/03";
            // Assigning the same text a second time must not raise TextChanged, so the count stays
            // at 1.
            box.Text = "1402/05/03";
            Assert.Equal(1, changes);
        }

        [Fact]
        public void KeysOtherThanDigitsAndNavigationAreSuppressed()
        {
            obneniaDateTextbox box = new obneniaDateTextbox();
            // The box is shown on a form because focus and key handling depend on a visible
            // control.
            using (Forms.Show(box))
            {
                // A letter is suppressed, while a digit from either the main row or the keypad and
                // Return pass through.
                Assert.True(Forms.Press(box.tbDay, Keys.A).SuppressKeyPress);
                Assert.False(Forms.Press(box.tbDay, Keys.D5).SuppressKeyPress);
                Assert.False(Forms.Press(box.tbDay, Keys.NumPad5).SuppressKeyPress);
                Assert.False(Forms.Press(box.tbDay, Keys.Return).SuppressKeyPress);
            }
        }

        [Fact]
        public void ArrowsAndBackspaceMoveBetweenTheBoxes()
        {
            obneniaDateTextbox box = new obneniaDateTextbox();
            using (Forms.Show(box))
            {
                box.tbYear.Focus();
                Forms.Press(box.tbYear, Keys.Right);
                Assert.True(box.tbMonth.Focused);
                Forms.Press(box.tbMonth, Keys.Right);
                Assert.True(box.tbDay.Focused);
                Forms.Press(box.tbDay, Keys.Left);
                Assert.True(box.tbMonth.Focused);
                Forms.Press(box.tbMonth, Keys.Left);
                Assert.True(box.tbYear.Focused);

                box.tbDay.Focus();
                // Back in the empty tbDay is suppressed and moves focus to tbMonth instead of
                // deleting anything.
                Assert.True(Forms.Press(box.tbDay, Keys.Back).SuppressKeyPress);
                Assert.True(box.tbMonth.Focused);
            }
        }

        [Fact]
        public void AFullDayOrMonthMovesOnOnlyWhileFocused()
        {
            obneniaDateTextbox box = new obneniaDateTextbox();
            using (Forms.Show(box))
            {
                box.tbDay.Focus();
                // One digit keeps focus in tbDay; two digits move focus to tbMonth, and a full
                // month moves it on to tbYear.
                box.tbDay.Text = "1";
                Assert.True(box.tbDay.Focused);
                box.tbDay.Text = "12";
                Assert.True(box.tbMonth.Focused);
                box.tbMonth.Text = "1";
                Assert.True(box.tbMonth.Focused);
                box.tbMonth.Text = "11";
                Assert.True(box.tbYear.Focused);

                box.tbDay.Focus();
                // A lone "4" is expected to move on at once, unlike the lone "1" above.
                box.tbDay.Text = "4";
                Assert.True(box.tbMonth.Focused);

                box.tbYear.Focus();
                // The day is filled while tbYear has focus, so focus stays in tbYear.
                box.Date = "1402/12/25";
                Assert.True(box.tbYear.Focused);
            }
        }

        [Fact]
        public void AShortYearTakesTheCurrentCentury()
        {
            // The century is the first two digits of today's Persian year; for a year of 1403 it
            // is "14".
            string century = new PersianCalendar().GetYear(DateTime.Now).ToString().Substring(0, 2);
            obneniaDateTextbox box = new obneniaDateTextbox();
            using (Form form = Forms.Show(box))
            {
                box.tbYear.Focus();
                // Leaving tbYear fills the short year; with a century of "14", "5" becomes "1405",
                // "007" becomes "1407", and "402" takes only the first digit to become "1402".
                box.tbYear.Text = "5";
                box.tbMonth.Focus();
                Assert.Equal(century + "05", box.tbYear.Text);
                box.tbYear.Focus();
                box.tbYear.Text = "007";
                box.tbMonth.Focus();
                Assert.Equal(century + "07", box.tbYear.Text);
                box.tbYear.Focus();
                box.tbYear.Text = "402";
                box.tbMonth.Focus();
                Assert.Equal(century.Substring(0, 1) + "402", box.tbYear.Text);

                // The same filling happens during validation, without any change of focus, and
                // validation still passes.
                box.tbYear.Text = "007";
                int errorBoxes;
                Assert.True(Forms.Validate(form, out errorBoxes));
                Assert.Equal(century + "07", box.tbYear.Text);
                box.tbYear.Text = "402";
                Assert.True(Forms.Validate(form, out errorBoxes));
                Assert.Equal(century.Substring(0, 1) + "402", box.tbYear.Text);
            }
        }

        [Fact]
        public void MonthLengthsAreCheckedInTheChosenCalendar()
        {
            obneniaDateTextbox box = new obneniaDateTextbox();
            using (Form form = Forms.Show(box))
            {
                // In the Persian calendar the first six months have 31 days and the next five have
                // 30, so 06/31 passes while 07/31 and month 13 each show one error box.
                Assert.Equal(0, ErrorBoxes(form, box, "1402/06/31"));
                Assert.Equal(1, ErrorBoxes(form, box, "1402/07/31"));
                Assert.Equal(1, ErrorBoxes(form, box, "1402/13/01"));
                // A date with no day yet is expected to pass without an error box.
                Assert.Equal(0, ErrorBoxes(form, box, "1402/07/"));
                // In the Gregorian calendar, 2024 is a leap year and 2023 is not, April has 30
                // days, and year 0000 is expected to be rejected.
                CMP.IsGregorianDate = true;
                try
                {
                    Assert.Equal(0, ErrorBoxes(form, box, "2024/02/29"));
                    Assert.Equal(1, ErrorBoxes(form, box, "2023/02/29"));
                    Assert.Equal(1, ErrorBoxes(form, box, "2023/04/31"));
                    Assert.Equal(1, ErrorBoxes(form, box, "0000/01/01"));
                }
                finally
                {
                    CMP.IsGregorianDate = false;
                }
            }
        }

        /// <summary>
        /// Validates the form with the given date in the box, and returns the number of error boxes
        /// shown. A failed validation must show exactly one.
        /// </summary>
        static int ErrorBoxes(Form form, obneniaDateTextbox box, string date)
        {
            box.Date = date;
            int errorBoxes;
            bool passed = Forms.Validate(form, out errorBoxes);
            // Validation must pass exactly when no error box was shown.
            Assert.Equal(passed, errorBoxes == 0);
            return errorBoxes;
        }

        [Fact]
        public void ValidationRaisesTextChangedOnceAfterAnEdit()
        {
            obneniaDateTextbox box = new obneniaDateTextbox();
            using (Form form = Forms.Show(box))
            {
                int changes = 0;
                box.TextChanged += (s, e) => changes++;
                // Editing an inner box does not raise TextChanged on the outer control until
                // validation runs.
                box.tbDay.Text = "03";
                Assert.Equal(0, changes);
                int errorBoxes;
                Forms.Validate(form, out errorBoxes);
                // The second validation finds nothing changed, so the count stays at 1.
                Forms.Validate(form, out errorBoxes);
                Assert.Equal(1, changes);
            }
        }

        [Fact]
        public void ABindingOnTextIsMovedToDateAndCarriesEditsToTheRow()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Day");
            table.Rows.Add("1402/05/03");
            obneniaDateTextbox box = new obneniaDateTextbox();
            // The binding is added on Text, but once the form is shown the test expects it to sit
            // on Date.
            box.DataBindings.Add("Text", table, "Day");
            using (Form form = Forms.Show(box))
            {
                Assert.Equal("Date", box.DataBindings[0].PropertyName);
                Assert.Equal("03", box.tbDay.Text);
                box.tbDay.Text = "04";
                int errorBoxes;
                // Data bindings write back to the row when the control validates, so the row holds
                // the new day only after this call.
                Forms.Validate(form, out errorBoxes);
                Assert.Equal("1402/05/04", table.Rows[0]["Day"]);
            }
        }

        [Fact]
        public void ReadOnlyAndBackColorReachTheInnerBoxes()
        {
            obneniaDateTextbox box = new obneniaDateTextbox();
            box.ReadOnly = true;
            Assert.True(box.tbYear.ReadOnly && box.tbMonth.ReadOnly && box.tbDay.ReadOnly);
            Color year = box.tbYear.BackColor;
            // While read-only, the new color is expected on tbMonth and tbDay but not on tbYear.
            box.BackColor = Color.Yellow;
            Assert.Equal(Color.Yellow, box.tbMonth.BackColor);
            Assert.Equal(Color.Yellow, box.tbDay.BackColor);
            Assert.Equal(year, box.tbYear.BackColor);

            box.ReadOnly = false;
            Assert.False(box.tbYear.ReadOnly);
            // Once ReadOnly is cleared, BackColor reaches tbYear as well.
            box.BackColor = Color.Pink;
            Assert.Equal(Color.Pink, box.tbYear.BackColor);
        }

        [Fact]
        public void CurrentDateFollowsTheChosenCalendar()
        {
            DateTime now = DateTime.Now;
            PersianCalendar persian = new PersianCalendar();
            // The expected value pads the way xCurrentDate does: a four-digit year and two-digit
            // month and day.
            Assert.Equal(string.Format("{0:0000}/{1:00}/{2:00}", persian.GetYear(now), persian.GetMonth(now),
                persian.GetDayOfMonth(now)), CMP.xCurrentDate);
            CMP.IsGregorianDate = true;
            try
            {
                Assert.Equal(now.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture), CMP.xCurrentDate);
            }
            finally
            {
                CMP.IsGregorianDate = false;
            }
        }
    }
}
