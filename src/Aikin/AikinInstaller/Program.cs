/*
 * Sets visual styles, then builds InstallerContext, whose constructor runs all of setup.
 */
using System;
using System.Windows.Forms;

namespace DorneRix.Aikin.AikinInstaller
{
    static class Program
	{
	
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			new InstallerContext();
		}
	}
}
