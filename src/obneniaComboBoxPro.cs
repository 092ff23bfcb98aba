using System.Windows.Forms;

namespace Components
{
    /// <summary>
    /// The combo box that UAutoControlNL builds for the Combo type.
    /// </summary>
    public class obneniaComboBoxPro : ComboBox
    {
    }
}
