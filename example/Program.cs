/*
 * Builds and runs a demo window: a top-down flow panel that holds one date box, then a label and a
 * UAutoControlNL host for each of four type names.
 */
using System;
using System.Windows.Forms;
using Components;

namespace Example
{
    /// <summary>
    /// One form with the date box and one UAutoControlNL for each DataType that builds an editor.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Form form = new Form { Text = "Components", Width = 360, Height = 300 };
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            panel.Controls.Add(new obneniaDateTextbox { Width = 200 });
            foreach (string type in new[] { "Text", "Combo", "Bool", "Price" })
            {
                UAutoControlNL host = new UAutoControlNL { Width = 200, Height = 30 };
                // MainControl is read right after this, so DataType must be set first; the tests
                // show that an editor appears only once DataType names a known type.
                host.DataType = type;
                if (host.MainControl is obneniaComboBoxPro)
                    ((obneniaComboBoxPro)host.MainControl).Items.AddRange(new object[] { "One", "Two", "Three" });
                panel.Controls.Add(new Label { Text = type, AutoSize = true });
                panel.Controls.Add(host);
            }
            form.Controls.Add(panel);
            Application.Run(form);
        }
    }
}
