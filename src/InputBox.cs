using System.Windows.Forms;

public class InputBox
{
    private Form form = new Form();

    public DialogResult Show(string msg, ref string value)
    {
        TextBox txt = new TextBox();
        Label lbl = new Label();
        Button btnOk = new Button();
        Button btnCancel = new Button();

        form.Text = "Alert";
        lbl.Text = msg;
        btnOk.Text = "OK";
        btnCancel.Text = "Cancel";

        btnOk.DialogResult = DialogResult.OK;
        btnCancel.DialogResult = DialogResult.Cancel;

        lbl.SetBounds(9, 20, 250, 26);
        txt.SetBounds(12, 50, 120, 20);
        btnOk.SetBounds(12, 80, 75, 23);
        btnCancel.SetBounds(100, 80, 75, 23);

        form.ClientSize = new System.Drawing.Size(250, 107);
        form.Controls.AddRange(new Control[] { lbl, txt, btnOk, btnCancel });
        form.StartPosition = FormStartPosition.CenterScreen;
        form.AcceptButton = btnOk;
        form.CancelButton = btnCancel; 
        form.ControlBox = false;

        DialogResult dialogResult = form.ShowDialog();
        value = txt.Text;
        return dialogResult;
    }

    public void FormClose()
    {
        form.Close();
    }
}
