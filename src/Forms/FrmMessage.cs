/*
 * Shows a borderless message dialog with a caption, a message and up to two buttons, and reports
 * which one was pressed through DialogResult. Callers set Caption, Message and Buttons before
 * showing it, and OnLoad reads Buttons to hide or relabel the buttons. The shared click handler
 * decides the result from the pressed button's text, so the labels written in OnLoad also fix what
 * each button returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using garviNo.Classes.Sound;
using garviNo.Controls;

namespace garviNo.Forms
{
    /// <summary>
    ///     Dialog window with one or two buttons.
    /// </summary>
    public class FrmMessage : DialogWindow
    {
        private readonly System.ComponentModel.IContainer components;

        private Label _lblCaption;
        private Label _lblMessage;
        private Button _btnOk;
        private Button _btnCancel;

        /// <summary>
        /// Writes straight through to the caption label, which exists from construction on, so it
        /// can be set before the form is shown.
        /// </summary>
        public string Caption
        {
            get { return _lblCaption.Text; }
            set { _lblCaption.Text = value; }
        }

        public string Message
        {
            get { return _lblMessage.Text; }
            set { _lblMessage.Text = value; }
        }

        /// <summary>
        /// Read only in OnLoad, so a change after the form has loaded does not alter the buttons.
        /// </summary>
        public MessageBoxButtons Buttons { get; set; }

        public FrmMessage()
        {
            Initialize();
            _btnOk.Click += ButtonClick;
            _btnCancel.Click += ButtonClick;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        protected override void OnLoad(EventArgs e)
        {
            switch (Buttons)
            {
                // With a single button the right-hand one is kept and labelled Ok, and it becomes
                // the accept button because the hidden one can no longer be pressed; its text
                // makes the handler return OK, not Cancel.
                case MessageBoxButtons.OK:
                    _btnOk.Visible = false;
                    AcceptButton = _btnCancel;
                    _btnCancel.Text = "Ok";
                    break;

                case MessageBoxButtons.OKCancel:
                    _btnOk.Text = "Ok";
                    _btnCancel.Text = "Cancel";
                    break;

                case MessageBoxButtons.YesNo:
                    _btnOk.Text = "Yes";
                    _btnCancel.Text = "No";
                    break;

                // Any other choice, such as YesNoCancel, falls back to the Ok and Cancel pair.
                default:
                    _btnOk.Text = "Ok";
                    _btnCancel.Text = "Cancel";
                    break;
            }

            base.OnLoad(e);
        }

        #region Initialize Method

        private void Initialize()
        {
            _lblCaption = new Label
            {
                AutoSize = true,
                BackColor = Color.Transparent,
                Font = new Font("Segoe UI", 12F, FontStyle.Bold, GraphicsUnit.Point, 0),
                Location = new Point(67, 55),
                Size = new Size(70, 21)
            };

            _lblMessage = new Label
            {
                BackColor = Color.Transparent,
                Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0),
                Location = new Point(68, 90),
                Size = new Size(367, 54)
            };

            _btnOk = new Button
            {
                Location = new Point(297, 155),
                Size = new Size(75, 23),
                TabIndex = 1,
                Text = "Ok",
                UseVisualStyleBackColor = true
            };

            _btnCancel = new Button
            {
                Location = new Point(378, 155),
                Size = new Size(75, 23),
                TabIndex = 0,
                Text = "Cancel",
                UseVisualStyleBackColor = true
            };

            Controls.AddRange(new Control[] {_lblCaption, _lblMessage, _btnOk, _btnCancel});
            // Default accept button; OnLoad moves it when the Ok button is hidden.
            AcceptButton = _btnOk;
            ClientSize = new Size(465, 190);
            ControlBox = false;
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            // Starts fully transparent and stays invisible until Opacity is raised.
            Opacity = 0D;
        }

        #endregion Initialize Method

        private void ButtonClick(object sender, EventArgs e)
        {
            var button = sender as Button;
            if (button == null)
            {
                return;
            }

            SoundManager.PlaySoundEffect("BUTTON_CLICK");

            // Matching is on upper-cased text, so Ok and OK both give OK; a label that matches no
            // case still closes the form, without setting a result.
            switch (button.Text.ToUpper())
            {
                case "OK":
                    DialogResult = DialogResult.OK;
                    break;

                case "CANCEL":
                    DialogResult = DialogResult.Cancel;
                    break;

                case "YES":
                    DialogResult = DialogResult.Yes;
                    break;

                case "NO":
                    DialogResult = DialogResult.No;
                    break;
            }

            Close();
        }
    }
}
