/*
 * Builds a user-name and password entry panel: its designer layout runs first, then the base
 * class's caption, manager and layout setup.
 */
namespace LCMManaged
{
    public partial class EapLeapControlPortrait : EapLeapControlBase
    {
        public EapLeapControlPortrait ()
            : base ()
        {
            this.InitializeComponent ();

            this.InitializeMUIStrings ();

            this.SetupInstanceManagers ();

            this.SetupLayoutManager ();
        }

        public EapLeapControlPortrait (System.Drawing.Color backgroundColor)
            : this ()
        {
            // Runs after the full parameterless setup, so this colour replaces panel1's
            // background.
            this.panel1.BackColor = backgroundColor;
        }
    }
}
