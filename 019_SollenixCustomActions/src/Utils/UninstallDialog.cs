namespace Sollenix.CustomActions.Utils
{
    using System.Windows.Forms;

    /// <summary>
    /// The dialog of the uninstall prompt and the reboot warning: the message, a hint, and two
    /// buttons. OK answers OK; the second button answers No; closing the window answers Cancel.
    /// </summary>
    public class UninstallDialog : Form
    {
        public UninstallDialog(LocalizationData localizationData)
        {
            Text = localizationData.Title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(12);

            var layout = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true };
            layout.Controls.Add(new Label { Text = localizationData.Message, AutoSize = true, MaximumSize = new System.Drawing.Size(420, 0) });
            layout.Controls.Add(new Label { Text = localizationData.Hint, AutoSize = true, MaximumSize = new System.Drawing.Size(420, 0) });

            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var no = new Button { Text = localizationData.Cancel, DialogResult = DialogResult.No, AutoSize = true };
            var ok = new Button { Text = localizationData.Ok, DialogResult = DialogResult.OK, AutoSize = true };
            buttons.Controls.Add(no);
            buttons.Controls.Add(ok);
            layout.Controls.Add(buttons);
            Controls.Add(layout);

            AcceptButton = ok;
        }
    }
}
