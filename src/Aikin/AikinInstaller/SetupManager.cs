using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace DorneRix.Aikin.AikinInstaller
{
    /// <summary>
    /// Checks and installs the prerequisites ("SQL": SQL Server Express, "V4": VSTO 4.0 runtime,
    /// "N4": .NET 4) and starts the product package.
    /// </summary>
    public static class SetupManager
    {
        public enum SetupReturnValue
        {
            Success = 0,
            RegistryAccessError = -1,
            InstallError = -2,
            MSINotFound = -3,
            DBFileIOError = -7,
            DBFileAccessError = -8
        }

        /// <summary>
        /// Raised on the installing thread once the VSTO runtime installer has exited.
        /// </summary>
        public static event Action VSTOInstallFinished;

        /// <summary>
        /// DownloadStatusDialog saves each prerequisite's installer here, and InstallPrerequisite
        /// runs it from here.
        /// </summary>
        public static string GetInstallerPath(string prereq)
        {
            return Path.Combine(Path.GetTempPath(), prereq == "SQL" ? "SQLEXPR_x86_ENU.exe" : "vstor_redist.exe");
        }

        /// <summary>
        /// Lists "SQL", "V4" and "N4", in that order, for each prerequisite that HKLM does not
        /// show installed.
        /// </summary>
        public static SetupReturnValue CheckPrerequisite(out List<string> missing)
        {
            missing = new List<string>();
            try
            {
                using (RegistryKey sqlInstances = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Microsoft SQL Server\\Instance Names\\SQL", false))
                {
                    if (sqlInstances == null || sqlInstances.GetValue("SQLEXPRESS") == null)
                        missing.Add("SQL");
                }
                if (!IsInstalled("SOFTWARE\\Microsoft\\VSTO Runtime Setup\\v4R") && !IsInstalled("SOFTWARE\\Wow6432Node\\Microsoft\\VSTO Runtime Setup\\v4R"))
                    missing.Add("V4");
                if (!IsInstalled("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full"))
                    missing.Add("N4");
            }
            catch (Exception)
            {
                return SetupReturnValue.RegistryAccessError;
            }
            return SetupReturnValue.Success;
        }

        static bool IsInstalled(string keyPath)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(keyPath, false))
            {
                return key != null && Convert.ToInt32(key.GetValue("Install", 0)) == 1;
            }
        }

        /// <summary>
        /// Runs each downloaded installer silently and waits for it. SQL Server Express keeps its
        /// database in Documents\AikinData, so that folder is made once it is installed.
        /// </summary>
        public static SetupReturnValue InstallPrerequisite(List<string> prereqs)
        {
            foreach (string prereq in prereqs)
            {
                Process process = new Process();
                process.StartInfo.FileName = GetInstallerPath(prereq);
                process.StartInfo.Arguments = prereq == "SQL"
                    ? "/q /ACTION=Install /FEATURES=SQLEngine /INSTANCENAME=SQLEXPRESS /IACCEPTSQLSERVERLICENSETERMS"
                    : "/q /norestart";
                process.StartInfo.UseShellExecute = false;
                process.Start();
                process.WaitForExit();

                if (prereq == "V4" && VSTOInstallFinished != null)
                    VSTOInstallFinished();

                if (process.ExitCode != 0)
                    return SetupReturnValue.InstallError;

                if (prereq == "SQL")
                {
                    try
                    {
                        Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" + InstallerContext.AkinDataDirName);
                    }
                    catch (IOException)
                    {
                        return SetupReturnValue.DBFileIOError;
                    }
                    catch (UnauthorizedAccessException)
                    {
                        return SetupReturnValue.DBFileAccessError;
                    }
                }
            }
            return SetupReturnValue.Success;
        }

        /// <summary>
        /// Starts Windows Installer on the product package without waiting for it.
        /// </summary>
        public static SetupReturnValue StartMSI(bool runMSI)
        {
            if (runMSI)
            {
                string msiPath = Environment.GetEnvironmentVariable("SystemDrive") + "\\Windows\\System32\\msiexec.exe";
                if (!File.Exists(msiPath))
                    return SetupReturnValue.MSINotFound;

                Process process = new Process();
                process.StartInfo.FileName = msiPath;
                process.StartInfo.Arguments = "/i \"" + Directory.GetCurrentDirectory() + "\\SetupFiles\\Aikin.msi\"";
                process.StartInfo.UseShellExecute = false;
                process.Start();
            }
            return SetupReturnValue.Success;
        }
    }
}
