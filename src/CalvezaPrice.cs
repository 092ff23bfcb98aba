using System;
using System.Linq;
using System.Windows.Forms;

namespace Components
{
    /// <summary>
    /// A text box for an amount, built by UAutoControlNL for the Price type. Only digits are kept,
    /// shown grouped by thousands with "," as they are typed or pasted, so "1250000" shows
    /// "1,250,000". Empty stays empty.
    /// </summary>
    public class CalvezaPrice : TextBox
    {
        protected override void OnTextChanged(EventArgs e)
        {
            string grouped = new string(Text.Where(c => c >= '0' && c <= '9').ToArray());
            for (int i = grouped.Length - 3; i > 0; i -= 3)
                grouped = grouped.Insert(i, ",");
            if (Text != grouped)
            {
                // Setting Text raises this handler again with the grouped value. The caret keeps
                // its distance from the end.
                int fromEnd = Text.Length - SelectionStart;
                Text = grouped;
                SelectionStart = Math.Max(0, grouped.Length - fromEnd);
                return;
            }
            base.OnTextChanged(e);
        }
    }
}
