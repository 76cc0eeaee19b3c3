using System.Windows.Forms;

namespace Umashi.Controls
{
    /// <summary>
    /// A button that never takes the focus, so clicking it leaves the focus where it was.
    /// </summary>
    public class UnfocusButton : Button
    {
        public UnfocusButton()
        {
            SetStyle(ControlStyles.Selectable, false);
        }
    }

    /// <summary>
    /// A check box that never takes the focus.
    /// </summary>
    public class UnfocusCheckBox : CheckBox
    {
        public UnfocusCheckBox()
        {
            SetStyle(ControlStyles.Selectable, false);
        }
    }
}
