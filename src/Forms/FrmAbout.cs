using System;
using System.Reflection;
using System.Windows.Forms;
using garviNo.Classes.Sound;

namespace garviNo.Forms
{
    /// <summary>
    /// Displays application information.
    /// </summary>
    public class FrmAbout : garviNo.Controls.DialogWindow
    {
        /// <summary>
        /// Holds the components container of the window.
        /// </summary>
        private readonly System.ComponentModel.IContainer components;

        /// <summary>
        /// Displays the window caption (title).
        /// </summary>
        private Label _lblCaption;

        /// <summary>
        /// Displays the version number of the application.
        /// </summary>
        private Label _lblVersion;

        /// <summary>
        /// Displays the author of the application.
        /// </summary>
        private Label _lblAuthor;

        /// <summary>
        /// Displays the application copyright.
        /// </summary>
        private Label _lblCopyright;

        /// <summary>
        /// Displays a warning.
        /// </summary>
        private Label _lblWarning;

        /// <summary>
        /// Closes the window.
        /// </summary>
        private Button _btnClose;

        /// <summary>
        /// Initializes a new instance of the <see cref="FrmAbout"/> class.
        /// </summary>
        public FrmAbout()
        {
            // This must run before the handlers are attached, because it creates the close button;
            // attaching first would dereference a null field.
            Initialize();

            // attach command buttons
            _btnClose.Click += ButtonClick;
            // Closing waits for the fade to finish, so the click handler starts the fade and this
            // handler finishes the close.
            FadeOutCompleted += OnFadeOutComplete;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // The base cleanup runs whether or not the component container exists.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes the controls on the window.
        /// </summary>
        private void Initialize()
        {
            // initialize assembly version class object
            Version version = Assembly.GetExecutingAssembly().GetName().Version;

            // initialize and set properties for controls
            _lblCaption = new Label
                          {
                              AutoSize = true,
                              BackColor = System.Drawing.Color.Transparent,
                              Font = new System.Drawing.Font("Segoe UI", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0),
                              Location = new System.Drawing.Point(67, 55),
                              Size = new System.Drawing.Size(202, 21),
                              Text = "Steve Burbon's BlackJack"
                          };

            _lblVersion = new Label
                          {
                              AutoSize = true,
                              BackColor = System.Drawing.Color.Transparent,
                              Font = new System.Drawing.Font("Segoe UI", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0),
                              Location = new System.Drawing.Point(68, 88),
                              Text = string.Format("Version: {0}.{1}", version.Major, version.Minor),
                              Size = new System.Drawing.Size(52, 15)
                          };

            // AutoSize labels size themselves to their text, so the given Size is replaced at
            // layout.
            _lblAuthor = new Label
                         {
                             AutoSize = true,
                             BackColor = System.Drawing.Color.Transparent,
                             Location = new System.Drawing.Point(68, 119),
                             Size = new System.Drawing.Size(182, 15),
                             TabIndex = 4,
                             Text = "Written by: Alex Sample"
                         };

            _lblCopyright = new Label
                            {
                                AutoSize = true,
                                BackColor = System.Drawing.Color.Transparent,
                                Location = new System.Drawing.Point(68, 134),
                                Size = new System.Drawing.Size(313, 15),
                                TabIndex = 2,
                                Text = "Copyright ©2016 CalveNia Software, All Rights Reserved."
                            };

            // Without AutoSize this text wraps inside the fixed 404 by 79 box and is clipped
            // beyond it.
            _lblWarning = new Label
                          {
                              BackColor = System.Drawing.Color.Transparent,
                              Location = new System.Drawing.Point(68, 172),
                              Size = new System.Drawing.Size(404, 79),
                              Text = "Warning: This computer program is protected by copyright law and international treaties. Unauthorized reproduction or distribution of this program, or any portion of it, may result in severe civil and criminal penalties, and will be prosecuted under the maximum extent possible under law."
                          };

            // TabIndex 0 gives the only focusable control initial focus.
            _btnClose = new Button
                        {
                            Location = new System.Drawing.Point(397, 258),
                            Size = new System.Drawing.Size(75, 23),
                            TabIndex = 0,
                            Text = "Done",
                            UseVisualStyleBackColor = true
                        };

            // Controls earlier in this array sit above later ones where they overlap.
            Controls.AddRange(new Control[] { _lblCaption, _lblVersion, _lblAuthor, _lblCopyright, _lblWarning, _btnClose });

            // initialize and set properties for window controls
            AcceptButton = _btnClose;
            // The button at 397,258 sized 75 by 23 ends at 472,281, inside this 484 by 293 area.
            ClientSize = new System.Drawing.Size(484, 293);
            ControlBox = false;
            // Labels without their own font inherit this one.
            Font = new System.Drawing.Font("Segoe UI", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            // With no border and no control box, the button or Enter key is the only close path
            // set up here; no cancel button is assigned, so Escape does nothing.
            FormBorderStyle = FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            // The window starts fully transparent and stays invisible until its opacity is raised
            // after showing.
            Opacity = 0;
            ShowIcon = false;
            ShowInTaskbar = false;
            // The window is centered on its owner only when shown modally with one.
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// Handles the click event for the <see cref="Button"/> controls.
        /// </summary>
        /// <param name="sender">The button that was clicked.</param>
        /// <param name="e">The event data.</param>
        private void ButtonClick(object sender, EventArgs e)
        {
            // cast sender object reference
            var button = (Button)sender;

            // validate cast objects
            if (button == null)
            {
                return;
            }

            // play button click sound effect
            SoundManager.PlaySoundEffect("BUTTON_CLICK");

            // set window to fade out
            BeginFadeOut();
        }

        /// <summary>
        /// Handles the fade out complete event of the window.
        /// </summary>
        private void OnFadeOutComplete()
        {
            // set window dialog result and close
            DialogResult = DialogResult.OK;
            // OK is the value a ShowDialog caller receives.
            Close();
        }
    }
}
