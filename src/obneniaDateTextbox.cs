/*
 * Edits a date as three borderless text boxes for year, month and day, separated by two slash
 * labels, inside a TextBox whose Text and Date both read and write the combined "year/month/day"
 * string. The three boxes share one set of handlers. These filter keys, move focus forward as
 * digits are typed, handle arrows and Backspace across boxes, and set DateHasChange on every edit.
 * A short year is filled to four digits from CMP.xCurrentDate on leaving the year box and again on
 * validating. Validation then checks the parts against a Persian or a Gregorian calendar,
 * depending on CMP.IsGregorianDate. A changed date raises TextChanged once after validation, and
 * data binding is redirected to the Date property.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Data;

namespace Components
{
    public class obneniaDateTextbox : TextBox
    {
        Label label1;
        Label label2;
        public TextBox tbYear;
        public TextBox tbMonth;
        public TextBox tbDay;
        private ToolTip toolTip1;
        private System.ComponentModel.IContainer components;

        private string stDate = CMP.xCurrentDate;
        /// <summary>
        /// Set by any change to a part's text, including changes made through Date, and cleared in
        /// OnValidated.
        /// </summary>
        private bool DateHasChange = false;
        public override string Text
        {
            get
            {
                return Date;
            }
            set
            {
                bool HasChange = false;
                // TextChanged is raised only when the new value differs from the current combined
                // date, and only after the parts have been updated.
                if (Date != value)
                    HasChange = true;
                Date = value;
                if (HasChange)
                    OnTextChanged(null);
            }
        }

        [Bindable(true)]
        [Category("obnenia")]
        [DefaultValue("0001/01/01")]
        public string Date
        {
            get
            {
                // Val pads one-character parts only. Example: year "1402", month "5" and an empty
                // day give "1402/05/". An empty year gives "" whatever the other parts hold.
                string year = Val(tbYear.Text);
                string month = Val(tbMonth.Text);
                string day = Val(tbDay.Text);
                if (string.IsNullOrWhiteSpace(year))
                    return "";
                else
                    return year + "/" + month + "/" + day;
            }
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    tbYear.Text = "";
                    tbMonth.Text = "";
                    tbDay.Text = "";
                }
                else
                {
                    try
                    {
                        // Parts beyond the third are ignored and missing ones become empty.
                        // Example: "1402/5" sets year "1402", month "5" and an empty day.
                        string[] parts = value.Trim().Split('/');
                        tbYear.Text = parts.Length > 0 ? parts[0] : "";
                        tbMonth.Text = parts.Length > 1 ? parts[1] : "";
                        tbDay.Text = parts.Length > 2 ? parts[2] : "";
                    }
                    catch
                    {
                        tbYear.Text = "";
                        tbMonth.Text = "";
                        tbDay.Text = "";
                    }
                }
            }
        }

        public string Val(string part)
        {
            // Empty parts and parts of two or more characters come back unchanged.
            if (part.Length == 1)
                return "0" + part;
            return part;
        }

        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }

            set
            {
                base.BackColor = value;
                // Mono's TextBox constructor sets BackColor before the inner boxes exist.
                if (label1 == null)
                    return;
                label1.BackColor = label2.BackColor = tbMonth.BackColor = tbDay.BackColor = value;
                // A read-only year box keeps its own color.
                if (!tbYear.ReadOnly)
                    tbYear.BackColor = value;
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            using (Graphics g = tbDay.CreateGraphics())
            {
                // Widths come from the current Font, so the boxes fit four and two digits at that
                // size.
                tbYear.Width = (int)g.MeasureString("1888", this.Font).Width;
                tbMonth.Width = tbDay.Width = (int)g.MeasureString("88", this.Font).Width;
            }
            // Example: Width 200, a day box of 20 and a slash label of 5 give 100 - 40 - 5 = 55.
            // The year box starts there, and each following part starts at the right edge of the
            // one before.
            int space = (this.Width / 2 - 2 * tbDay.Width - label1.Width);

            tbYear.Left = space;
            label2.Left = tbYear.Right;
            tbMonth.Left = label2.Right;
            label1.Left = tbMonth.Right;
            tbDay.Left = label1.Right;
            base.OnSizeChanged(e);
        }

        protected override void OnReadOnlyChanged(EventArgs e)
        {
            base.OnReadOnlyChanged(e);
            // Keeps the slash labels matching the host's current background after the read-only
            // state changes.
            tbDay.ReadOnly = tbMonth.ReadOnly = tbYear.ReadOnly = ReadOnly;
            label1.BackColor = label2.BackColor = BackColor;
            this.TextAlign = HorizontalAlignment.Center;
        }

        protected override void OnBindingContextChanged(EventArgs e)
        {
            // Only the first binding is kept. Its data source and field are rebound to the Date
            // property and every other binding is dropped. This runs before the base call, so the
            // base sees the new binding.
            if (this.DataBindings.Count > 0)
            {
                object ds = this.DataBindings[0].DataSource; 
                string field = this.DataBindings[0].BindingMemberInfo.BindingField;
                this.DataBindings.Clear();
                
                Binding b = new Binding("Date",ds,field);

                this.DataBindings.Add(b);
                b.FormattingEnabled = true;
            }
            base.OnBindingContextChanged(e);
        }

        public obneniaDateTextbox()
        {
            InitializeComponent();

            // The three boxes share each handler, and the handlers tell them apart by sender or by
            // Name.
            this.TabStopChanged += new EventHandler(obneniaDateTextbox_TabStopChanged);
            tbYear.TextChanged += new EventHandler(tbYear_TextChanged);
            tbMonth.TextChanged += new EventHandler(tbYear_TextChanged);
            tbDay.TextChanged += new EventHandler(tbYear_TextChanged);
            tbYear.KeyDown += new KeyEventHandler(tbYear_KeyDown);
            tbMonth.KeyDown += new KeyEventHandler(tbYear_KeyDown);
            tbDay.KeyDown += new KeyEventHandler(tbYear_KeyDown);
            tbYear.MouseClick += new MouseEventHandler(tbYear_MouseClick);
            tbMonth.MouseClick += new MouseEventHandler(tbYear_MouseClick);
            tbDay.MouseClick += new MouseEventHandler(tbYear_MouseClick);
            tbYear.Enter += new EventHandler(tbYear_Enter);
            tbMonth.Enter += new EventHandler(tbYear_Enter);
            tbDay.Enter += new EventHandler(tbYear_Enter);
            tbYear.Leave += new EventHandler(tbYear_Leave);
            tbMonth.Leave += new EventHandler(tbYear_Leave);
            tbDay.Leave += new EventHandler(tbYear_Leave);
            this.KeyDown += new KeyEventHandler(DateTextbox_KeyDown);
            this.GotFocus += new EventHandler(DateTextbox_GotFocus);
            this.ForeColor = Color.White;

            if (this.DesignMode)
                return;
            this.Tag = 9999;
            tbDay.Tag = tbMonth.Tag = tbYear.Tag = 9999;
        }

        void tbYear_MouseClick(object sender, MouseEventArgs e)
        {
            // A click keeps a selection made by dragging and selects the whole part only when
            // nothing is selected.
            if ((sender as TextBox).SelectedText == "")
                (sender as TextBox).SelectAll();
        }

        void tbYear_TextChanged(object sender, EventArgs e)
        {
            // A part that does not parse, including an empty one, leaves 0 in its variable because
            // TryParse always writes its out value.
            int day = 1;
            int month = 1;
            int year = 1;
            int.TryParse(tbDay.Text, out day);
            int.TryParse(tbMonth.Text, out month);
            int.TryParse(tbYear.Text, out year);
            switch ((sender as TextBox).Name)
            {
                case "tbDay":
                    // The day box moves on after two characters, or at once for a first digit
                    // above 3, since no two-digit day starting with 4 or more is in range.
                    // Example: "4" jumps to month, while "3" waits. The Focused check keeps text
                    // set through Date from moving focus.
                    if (tbDay.Text.Length == 2 || day > 3)
                        if (tbDay.Focused)
                            tbMonth.Select();
                    break;
                case "tbMonth":
                    // Example: month "1" waits for a second digit, since 10 to 12 are possible,
                    // while "2" to "9" move straight on to the year. Month "0" waits, and a value
                    // of 13 or more never moves.
                    if (month < 13)
                        if (tbMonth.Text.Length == 2 || month > 1)
                            if (tbMonth.Focused)
                                tbYear.Select();
                    break;
                default:
                    break;
            }
            DateHasChange = true;
        }

        void obneniaDateTextbox_TabStopChanged(object sender, EventArgs e)
        {
            // Every inner box follows the host's TabStop, so DateTextbox_GotFocus must set them
            // after changing the host's own TabStop.
            tbYear.TabStop = tbMonth.TabStop = tbDay.TabStop = this.TabStop;

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tbYear = new System.Windows.Forms.TextBox();
            this.tbMonth = new System.Windows.Forms.TextBox();
            this.tbDay = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // tbYear
            // 
            this.tbYear.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbYear.Location = new System.Drawing.Point(7, 2);
            this.tbYear.MaxLength = 4;
            this.tbYear.Name = "tbYear";
            this.tbYear.Size = new System.Drawing.Size(15, 17);
            this.tbYear.TabIndex = 2;
            this.tbYear.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // tbMonth
            // 
            this.tbMonth.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbMonth.Location = new System.Drawing.Point(39, 2);
            this.tbMonth.MaxLength = 2;
            this.tbMonth.Name = "tbMonth";
            this.tbMonth.Size = new System.Drawing.Size(15, 17);
            this.tbMonth.TabIndex = 1;
            this.tbMonth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // tbDay
            // 
            this.tbDay.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbDay.Location = new System.Drawing.Point(71, 2);
            this.tbDay.MaxLength = 2;
            this.tbDay.Name = "tbDay";
            this.tbDay.Size = new System.Drawing.Size(15, 17);
            this.tbDay.TabIndex = 0;
            this.tbDay.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.SystemColors.Window;
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label1.ForeColor = System.Drawing.SystemColors.InactiveCaption;
            this.label1.Location = new System.Drawing.Point(63, 2);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(5, 16);
            this.label1.TabIndex = 3;
            this.label1.Text = "/";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label1.MouseHover += new System.EventHandler(this.label1_MouseHover);
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.SystemColors.Window;
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label2.ForeColor = System.Drawing.SystemColors.InactiveCaption;
            this.label2.Location = new System.Drawing.Point(31, 2);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(5, 16);
            this.label2.TabIndex = 4;
            this.label2.Text = "/";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label2.MouseHover += new System.EventHandler(this.label1_MouseHover);
            // 
            // DateTextbox
            // 
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbDay);
            this.Controls.Add(this.tbMonth);
            this.Controls.Add(this.tbYear);
            this.ForeColor = System.Drawing.SystemColors.Window;
            this.Name = "DateTextbox";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        void tbYear_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox tb = sender as TextBox;
            // This control's KeyDown subscribers see every key from the inner boxes before
            // filtering. Keys with Control, Shift or Alt pass through unfiltered.
            base.OnKeyDown(e);
            if (e.Control || e.Shift || e.Alt)
                return;
            // Lets through top-row digits (D0 to D9), keypad digits (NumPad0 to NumPad9), Backspace,
            // Return and the left and right arrows. Every other key is swallowed.
            if ((e.KeyCode < Keys.D0 || e.KeyCode > Keys.D9) && (e.KeyCode < Keys.NumPad0 || e.KeyCode > Keys.NumPad9)
                && (e.KeyCode != Keys.Back && e.KeyCode != Keys.Return && e.KeyCode != Keys.Left
                 && e.KeyCode != Keys.Right))
            {
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Right)
            {
                // Right moves from year to month to day and Left moves back the other way,
                // matching the left-to-right layout from OnSizeChanged. At either end the key is
                // swallowed without moving.
                if (tb == tbYear) tbMonth.Focus();
                else if (tb == tbMonth) tbDay.Focus();
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Left)
            {
                if (tb == tbDay) tbMonth.Focus();
                else if (tb == tbMonth) tbYear.Focus();
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Back)
            {
                HandleBackspace(tb, e);
            }
        }

        private void HandleBackspace(TextBox current, KeyEventArgs e)
        {
            // With a selection, the default Backspace deletes it. Because emptying a part selects
            // all of the previous one, a second Backspace there clears that whole part.
            if (current.SelectionLength > 0)
            {
                return;
            }
            if (current == tbDay)
            {
                if (tbDay.Text.Length > 0)
                {
                    // The last character is removed wherever the caret sits, and the key is
                    // suppressed so the deletion is not applied twice.
                    tbDay.Text = tbDay.Text.Substring(0, tbDay.Text.Length - 1);
                    if (tbDay.Text.Length == 0)
                    {
                        tbMonth.Focus();
                        tbMonth.SelectAll();
                    }
                    e.SuppressKeyPress = true; // Handled
                }
                else
                {
                    tbMonth.Focus();
                    tbMonth.SelectAll();
                    e.SuppressKeyPress = true;
                }
            }
            else if (current == tbMonth)
            {
                if (tbMonth.Text.Length > 0)
                {
                    tbMonth.Text = tbMonth.Text.Substring(0, tbMonth.Text.Length - 1);
                    if (tbMonth.Text.Length == 0)
                    {
                        tbYear.Focus();
                        tbYear.SelectAll();
                    }
                    e.SuppressKeyPress = true; // Handled
                }
                else
                {
                    tbYear.Focus();
                    tbYear.SelectAll();
                    e.SuppressKeyPress = true;
                }
            }
            else if (current == tbYear)
            {
                // The year box is the last stop: Backspace removes characters here but never moves
                // focus further.
                if (tbYear.Text.Length > 0)
                {
                    tbYear.Text = tbYear.Text.Substring(0, tbYear.Text.Length - 1);
                    e.SuppressKeyPress = true; // Handled
                }
                else
                    e.SuppressKeyPress = true; // Handled
            }
        }

        void tbYear_Enter(object sender, EventArgs e)
        {
            (sender as TextBox).SelectAll();
        }

        void tbYear_Leave(object sender, EventArgs e)
        {
            if (tbYear.Text.Length < 4 && tbYear.Text.Trim().Length > 0)
            {
                // A year typed short loses its leading zeros and is filled to four digits from the
                // front of CMP.xCurrentDate: "5" and "007" become the first two characters plus
                // "05" and "07", "402" the first character plus "402".
                string stYear = tbYear.Text.TrimStart('0').PadLeft(2, '0');
                tbYear.Text = CMP.xCurrentDate.Substring(0, 4 - stYear.Length) + stYear;
                // Since Text reads Date, this assignment never raises TextChanged. It does write
                // the padded parts back, so a month of "5" becomes "05".
                this.Text = Date;

            }
        }

        private void label1_MouseHover(object sender, EventArgs e)
        {
            // The tooltip is set on label1 and shows the combined date as it stands when hovering.
            toolTip1.SetToolTip(label1, this.Date);
        }

        void DateTextbox_KeyDown(object sender, KeyEventArgs e)
        {

        }

        void DateTextbox_GotFocus(object sender, EventArgs e)
        {
            if (this.TabStop)
            {
                // On first focus the host leaves the tab order and the inner boxes join it. The
                // TabStopChanged handler runs on this line and sets the boxes to false, so the
                // next line must come after it.
                this.TabStop = false;
                tbDay.TabStop = tbMonth.TabStop = tbYear.TabStop = true;

            }
            // Focus always goes to the day box, whichever part was clicked or tabbed to.
            tbDay.Select();
        }

        public override bool Focused
        {
            get
            {
                // Reports focus held by any inner box, since the host itself passes focus on to
                // them.
                return tbDay.Focused || tbYear.Focused || tbMonth.Focused;
            }
        }

        /// <summary>
        /// Treats a date with any empty part, or with all parts at zero, as valid. Otherwise the
        /// month must be 1 to 12. Persian months 1 to 6 accept days 1 to 31 and months 7 to 12
        /// accept 1 to 30. Gregorian February accepts up to 29 in a leap year and 28 otherwise, and
        /// a Gregorian year outside 1 to 9999 is invalid.
        /// </summary>
        bool DateValidation()
        {
            int day = 1;
            int month = 1;
            int year = 1;
            bool dayValid = false;
            bool monthValid = false;
            if (tbYear.Text.Trim() == "" || tbMonth.Text.Trim() == "" || tbDay.Text.Trim() == "")
                return true;
            else
            {
                int.TryParse(tbMonth.Text, out month);
                int.TryParse(tbDay.Text, out day);
                int.TryParse(tbYear.Text, out year);
                if (month + day + year == 0)
                    return true;

                // This check has a side effect. A short year is rewritten as the first two
                // characters of CMP.xCurrentDate plus the parsed year in two digits, so "5"
                // becomes that prefix plus "05".
                if (tbYear.Text.Length < 4)
                    tbYear.Text = CMP.xCurrentDate.Substring(0, 2) + year.ToString("00");

                if (month > 0 && month < 13)
                    monthValid = true;
                
                if (!CMP.IsGregorianDate)
                {
                    // In the Persian branch the year itself is not range-checked.
                    if (month > 0 && month < 7)
                        if (day > 0 && day < 32)
                            dayValid = true;
                    if (month > 6 && month < 13)
                        if (day > 0 && day < 31)
                            dayValid = true;
                }
                else if (year > 0 && year < 10000)
                {
                    bool isLeapYear = DateTime.IsLeapYear(year);
                
                    if (month > 0 &&  (new int[]{1,3,5,7,8,10,12}).Any(x=>x==month) )
                    {
                        if (day > 0 && day < 32)
                            dayValid = true;
                    }
                    else if (month == 2)
                    {
                        // Example: Gregorian 2023/02/29 fails because 2023 is not a leap year and
                        // the limit is below 29, while 2024/02/29 passes.
                        if (day > 0 && day < (isLeapYear ? 30 : 29))
                            dayValid = true;
                    }
                    else if ((new int[] { 4, 6, 9, 11 }).Any(x => x == month))
                     {
                         if (day > 0 && day < 31)
                             dayValid = true;
                     }
                        
                }
                return dayValid && monthValid;
            }
        }

        protected override void OnValidating(CancelEventArgs e)
        {
          
          // A read-only control skips the year expansion and the date check.
          if (this.ReadOnly) { base.OnValidating(e); return; }
          // Leading zeros and slashes are dropped and the text is cut at the first slash before
          // expanding as on leaving the year box, so "007" becomes the prefix plus "07".
          string stYear =  tbYear.Text.TrimStart('0', '/');
          if (stYear.Contains("/"))
              stYear = stYear.Substring(0, stYear.IndexOf('/'));

          if (stYear.Length < 4 && stYear != "")
          {
                stYear = stYear.PadLeft(2, '0');
                tbYear.Text = CMP.xCurrentDate.Substring(0, 4 - stYear.Length) + stYear;
              
          }
            // Cancelling keeps focus in the control until the date is valid, and the error box
            // appears on each failed attempt.
            e.Cancel = !DateValidation();
            if (e.Cancel) MessageBox.Show("تاریخ وارده صحیح نمی‌باشد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RtlReading);
            base.OnValidating(e);
        }

        protected override void OnValidated(EventArgs e)
        {
            // TextChanged goes out once for the whole edit, after validation passes, instead of
            // once per keystroke in the parts.
            if (DateHasChange)
                base.OnTextChanged(e);
            DateHasChange = false;
            base.OnValidated(e);
        }
    }
}
