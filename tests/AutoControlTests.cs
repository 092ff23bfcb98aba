/*
 * Checks that setting DataType on a UAutoControlNL builds the expected editor, keeps the current
 * editor for a name of the same kind or an unknown name, passes only Return up to the host's
 * KeyDown, and groups Price digits by thousands.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Components.Tests
{
    public class AutoControlTests
    {
        [Fact]
        public void DataTypeBuildsTheMatchingEditor()
        {
            UAutoControlNL host = new UAutoControlNL();
            host.DataType = "Matter";
            Assert.Null(host.MainControl);
            host.DataType = "Int";
            // Int and Text both expect exactly TextBox, not a subclass such as CalvezaPrice.
            Assert.Equal(typeof(TextBox), host.MainControl.GetType());
            // The editor is expected inside the host's first child, not directly in the host.
            Assert.Contains(host.MainControl, host.Controls[0].Controls.Cast<Control>());
            host.DataType = "Combo";
            Assert.IsType<obneniaComboBoxPro>(host.MainControl);
            host.DataType = "Bool";
            Assert.IsType<CheckBox>(host.MainControl);
            host.DataType = "Price";
            Assert.IsType<CalvezaPrice>(host.MainControl);
            host.DataType = "Text";
            Assert.Equal(typeof(TextBox), host.MainControl.GetType());
        }

        [Fact]
        public void TheSameTypeKeepsTheEditorAndAnUnknownNameKeepsTheType()
        {
            UAutoControlNL host = new UAutoControlNL();
            host.DataType = "Text";
            Control editor = host.MainControl;
            editor.Text = "kept";
            // Float is expected to count as the same kind as Text, so the editor object and its
            // text survive the change.
            host.DataType = "Float";
            Assert.Same(editor, host.MainControl);
            Assert.Equal("kept", host.MainControl.Text);

            host.DataType = "Unknown";
            Assert.Equal(UAutoControlNL.UCType.Text, host.CType);
            Assert.Same(editor, host.MainControl);
        }

        [Fact]
        public void OnlyReturnInTheEditorIsRaisedOnTheHost()
        {
            UAutoControlNL host = new UAutoControlNL();
            host.DataType = "Text";
            int returns = 0;
            // The handler fails on any key but Return, so pressing A must not reach the host.
            host.KeyDown += (s, e) => { Assert.Equal(Keys.Return, e.KeyCode); returns++; };
            Forms.Press(host.MainControl, Keys.A);
            Forms.Press(host.MainControl, Keys.Return);
            Assert.Equal(1, returns);
        }

        [Fact]
        public void PriceKeepsDigitsGroupedByThousands()
        {
            UAutoControlNL host = new UAutoControlNL();
            host.DataType = "Price";
            TextBox price = (TextBox)host.MainControl;
            // Each append regroups the text: "12a" drops the letter back to "12", "1250" becomes
            // "1,250", and the last zero turns "125,0000" into "1,250,000".
            foreach (char c in "12a50000")
                price.AppendText(c.ToString());
            Assert.Equal("1,250,000", price.Text);
            price.Text = "";
            Assert.Equal("", price.Text);
        }
    }
}
