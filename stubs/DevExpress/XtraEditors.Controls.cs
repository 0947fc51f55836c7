// Stand-in for DevExpress.XtraEditors.Controls (DevExpress WinForms, the vendor's library, not
// available here): editor buttons are only recorded (each stand-in editor draws its own drop-down
// button), and the ButtonEdit click event types.
using System;

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines
    {
        Combo
    }

    /// <summary>A button of an editor; kept in the editor's Buttons list, not drawn.</summary>
    public class EditorButton
    {
        public EditorButton()
        {
        }

        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        internal ButtonPredefines Kind { get; private set; }
    }

    public class ButtonPressedEventArgs : EventArgs
    {
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);
}
