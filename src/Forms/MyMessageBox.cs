/*
 * Shows the FrmMessage form as a modal message box with the given caption, message and buttons,
 * and returns the button the user chose.
 */
using System.Windows.Forms;
using garviNo.Helpers;

namespace garviNo.Forms
{
  public sealed class MyMessageBox
  {
    public static DialogResult Show(string message, string caption,
      MessageBoxButtons buttons)
    {
      // A null owner shows the dialog without a parent window.
      return Show(null, message, caption, buttons);
    }

    public static DialogResult Show(IWin32Window owner, string message,
      string caption, MessageBoxButtons buttons)
    {
      // Forms shown with ShowDialog are not disposed when they close, so the using block disposes
      // the form after the result is returned.
      using (FrmMessage box = new FrmMessage
                              {
                                Caption = caption,
                                Message = message,
                                Buttons = buttons
                              })
      {
        return box.ShowDialog(owner);
      }
    }
  }
}
