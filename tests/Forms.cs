using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The controls must stay on one thread.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Components.Tests
{
    /// <summary>
    /// Joins controls to a shown form and drives them as a form would.
    /// </summary>
    static class Forms
    {
        public static Form Show(params Control[] controls)
        {
            Form form = new Form();
            form.Controls.AddRange(controls);
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Raises KeyDown on the control as a key press would, and returns the event.
        /// </summary>
        public static KeyEventArgs Press(Control control, Keys key)
        {
            KeyEventArgs e = new KeyEventArgs(key);
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { e });
            Application.DoEvents();
            return e;
        }

        /// <summary>
        /// Validates the form's children and closes each error box they show. Returns whether
        /// validation passed and how many boxes were closed.
        /// </summary>
        public static bool Validate(Form form, out int errorBoxes)
        {
            int closed = 0;
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                {
                    box.Close();
                    closed++;
                }
            };
            timer.Start();
            bool passed = form.ValidateChildren();
            timer.Dispose();
            errorBoxes = closed;
            return passed;
        }
    }
}
