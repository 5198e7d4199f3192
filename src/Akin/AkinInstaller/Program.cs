/*
 * Enables visual styles on an STA thread, then constructing InstallerContext performs the entire
 * setup before Main returns.
 */
namespace DorneRix.Akin.AkinInstaller {
    using System;
    using System.Windows.Forms;
    
    static class Program {
        
        [STAThread]
        static void Main() {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            InstallerContext ic = new InstallerContext();
        }

    }
}
