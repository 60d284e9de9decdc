namespace FA.Form.Control
{
    /// <summary>Base of the program's voucher forms.</summary>
    public class FAForm : System.Windows.Forms.Form
    {
    }
}
