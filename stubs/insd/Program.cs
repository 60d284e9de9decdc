// STAND-IN for the stock tools insd5.exe (stock by period), insd6.exe (stock by warehouse) and
// insd7.exe (physical stock by warehouse), which cannot be had. Built once and copied next to
// voucher.exe under the three names, it shows the name it was started under and its arguments,
// and adds them as a line to insd.log in its folder.
using System;
using System.IO;
using System.Windows.Forms;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        string exe = Path.GetFileName(System.Reflection.Assembly.GetEntryAssembly().Location);
        string line = exe + " " + string.Join(" ", args);
        File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "insd.log"), line + Environment.NewLine);
        MessageBox.Show(line, exe);
    }
}
