/*
 * Each constructor ends in the four-argument one, which builds the controls, sets the localized
 * button captions, the prompt and the starting text, and then scales the fonts. The
 * name-validation constructor adds its validator only after that chain has run. On Load the text
 * is focused and fully selected, and the soft input panel is opened when the flag is set. On
 * Closed the panel is hidden again under the same flag. The caller reads the entered text through
 * either getter once the dialog has returned.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LCMManaged
{
    /// <summary>
    /// Asks the user for one line of text (a name, a number or a password) under a prompt.
    /// OK closes with DialogResult.OK, Cancel with DialogResult.Cancel; with a
    /// ProfileNameValidation, OK is refused until the text is a valid profile name.
    /// </summary>
    public class TextInputWindow : Form
    {
        private Label promptLabel;
        private TextBox inputTextBox;
        private Button okButton;
        private Button cancelButton;

        // Checks the text before OK closes the window; null accepts any text.
        private ProfileNameValidation _nameValidation;

        // Shows the soft input panel while the window is open.
        private bool _showSIP;

        public TextInputWindow(string prompt, string text, bool isPassword)
            : this(prompt, text, isPassword, false)
        {
        }

        /// <summary>
        /// Chains with isPassword and showSIP both false, so a name prompt never masks its text or
        /// opens the soft input panel.
        /// </summary>
        public TextInputWindow(string prompt, string text, ProfileNameValidation nameValidation)
            : this(prompt, text, false, false)
        {
            _nameValidation = nameValidation;
        }

        public TextInputWindow(string prompt, string text, bool isPassword, bool showSIP)
        {
            InitializeComponent();
            okButton.Text = Program.GetString("OK");
            cancelButton.Text = Program.GetString("CANCEL");
            promptLabel.Text = prompt;
            inputTextBox.Text = text;
            // The '*' mask changes only what is shown; both getters still return the real
            // characters.
            if (isPassword)
            {
                inputTextBox.PasswordChar = '*';
            }
            _showSIP = showSIP;
            Program.ChangeFontHeight(this);
        }

        public void GetEditBoxText(ref string text)
        {
            text = inputTextBox.Text;
        }

        public string getEditBoxText()
        {
            return inputTextBox.Text;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // An invalid name keeps the window open so the user can correct it or cancel.
            if (_nameValidation != null && !_nameValidation.IsInputValid(inputTextBox.Text))
            {
                MessageBox.Show(Program.GetString("WARN_UNIQUE_NAME"), Program.GetString("ERROR"));
                inputTextBox.Focus();
                return;
            }
            // Setting DialogResult on a modal form closes it and makes ShowDialog return OK.
            DialogResult = DialogResult.OK;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Selecting everything lets the first keystroke replace the starting text instead of
        /// adding to it.
        /// </summary>
        private void TextInputWindow_Load(object sender, EventArgs e)
        {
            inputTextBox.Focus();
            inputTextBox.SelectAll();
            if (_showSIP)
            {
                InteropMessage.ShowSIP(true);
            }
        }

        /// <summary>
        /// Hides the panel only under the flag that opened it, so a window that never showed it
        /// does not close one shown elsewhere.
        /// </summary>
        private void TextInputWindow_Closed(object sender, EventArgs e)
        {
            if (_showSIP)
            {
                InteropMessage.ShowSIP(false);
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// AcceptButton and CancelButton make Enter and Esc click the two buttons, so the keyboard
        /// goes through the same handlers, including the name check.
        /// </summary>
        private void InitializeComponent()
        {
            this.promptLabel = new System.Windows.Forms.Label();
            this.inputTextBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // promptLabel
            // 
            this.promptLabel.Location = new System.Drawing.Point(8, 8);
            this.promptLabel.Name = "promptLabel";
            this.promptLabel.Size = new System.Drawing.Size(224, 40);
            // 
            // inputTextBox
            // 
            this.inputTextBox.Location = new System.Drawing.Point(8, 52);
            this.inputTextBox.Name = "inputTextBox";
            this.inputTextBox.Size = new System.Drawing.Size(224, 21);
            this.inputTextBox.TabIndex = 0;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(48, 84);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(72, 24);
            this.okButton.TabIndex = 1;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(128, 84);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(72, 24);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // TextInputWindow
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 116);
            this.Controls.Add(this.promptLabel);
            this.Controls.Add(this.inputTextBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TextInputWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.TextInputWindow_Load);
            this.Closed += new System.EventHandler(this.TextInputWindow_Closed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
