/*
 * Decides and runs one whole setup session inside the constructor. A version read from a per-user
 * info file and thresholds from a settings file decide whether the database or email cache must be
 * rebuilt. Prerequisites are then checked and can be downloaded and installed through
 * SetupManager, and the registry is searched for an existing install or add-in. When one is found,
 * choosing an uninstall or cancelling ends the run. Otherwise a rebuild instruction file is
 * written, the add-in removal marker is deleted and the MSI is started. The busy form from
 * ProductInstallController opens first and is closed before user dialogs.
 */
using System;
using System.Windows.Forms;
using System.IO;
using DorneRix.Aikin.CommonOperationsAndControls;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;


namespace DorneRix.Aikin.AikinInstaller
{
    public class InstallerContext : ApplicationContext
    {
        /// <summary>
        /// Folder name under the user's Personal folder that holds the info file, the rebuild
        /// instruction file and the add-in removal marker.
        /// </summary>
        internal const string AkinDataDirName = "AikinData";
        /// <summary>
        /// Empty marker file created after an add-in-only uninstall and deleted when a later run
        /// reaches the install step.
        /// </summary>
        const string RemoveAddinFileName = "REMADDIN.akn";
        /// <summary>
        /// Non-modal notice shown while prerequisites install; both ClosePrereqInstallInfoHandler
        /// and the constructor may close it, and each checks its state first.
        /// </summary>
        InstallationInfoForm prereqInstallInfoDialog;

        /// <summary>
        /// Rebuild flags are computed before the prerequisite and uninstall steps but acted on only
        /// at the end, so an uninstall or a cancel leaves no instruction file behind.
        /// </summary>
        public InstallerContext()
        {
            try
            {
                ProductInstallController.Instance.StartBusyWithOperationForm("Aikin Installation Status", "Starting Aikin installation. Please wait...");

                // Holds the int form of each SetupManager result and of the msiexec exit code;
                // every check below treats only 0 as success.
                int ret = 0;
                bool rebuild = false;
                bool emailCacheRebuild = false;
                // Set only when the info file yields a parseable version; it gates the
                // settings-file check.
                bool hasDB = false;
                // Never changed below, so StartMSI always receives true.
                bool runMSI = true;
                // 'REBUILD=2.5' splits into 'REBUILD' and '2.5'; only the second piece is used, so
                // 'REBUILD=2.5=x' still yields '2.5'.
                char[] separators = { '=' };

                // Stays 0.0 until a database version is parsed; a parse failure sets it to null.
                Version DBVersion = new Version();
                Version thresholdVersion = new Version();

                // A product version that Version cannot parse throws here and lands in the outer
                // catch.
                ProductVersion = Application.ProductVersion;
                Version productVersion = new Version(ProductVersion);

                string myDocuments = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                string akinDataPath = myDocuments + "\\" + AkinDataDirName;

                // check whether aikin DB exist
                if (Directory.Exists(akinDataPath))
                {
                    // For user name U the file is AikinDb_UObj.dat, so each account has its own
                    // info file.
                    string infoObjectFile = akinDataPath + "\\AikinDb_" + Environment.UserName + "Obj.dat";
                    if (File.Exists(infoObjectFile))
                    {
                        FileStream binFile = null;
                        BinaryReader binRdr = null;
                        string dbVersionString = string.Empty;

                        try
                        {
                            binFile = new FileStream(infoObjectFile, FileMode.Open, FileAccess.Read);
                            binRdr = new BinaryReader(binFile);

                            // ReadString reads a length-prefixed string; the leading bool and
                            // string are skipped and the third value is the version. A file too
                            // short for these throws and is handled below.
                            binRdr.ReadBoolean();
                            binRdr.ReadString();
                            dbVersionString = binRdr.ReadString();

                            binRdr.Close();
                            binFile.Close();
                        }
                        catch (Exception ex)
                        {
                            // A read failure asks for a rebuild but leaves hasDB false, so the
                            // settings file is never read in this case.
                            GlobalFileOperations.TraceException(ex, "Installation - Read from info object", "Error trying to read from the file:" + infoObjectFile);
                            if (binFile != null)
                                binFile.Close();
                            rebuild = true;
                        }

                        // if exist, read db version
                        if (!String.IsNullOrEmpty(dbVersionString))
                        {
                            try
                            {
                                DBVersion = new Version(dbVersionString);
                                hasDB = true;
                            }
                            catch (Exception ex)
                            {
                                // Null keeps hasDB false and lets the comparison below be skipped.
                                DBVersion = null;
                                GlobalFileOperations.TraceException(ex, "Installation - DB version", "DB schema version is invalid:" + dbVersionString);
                                rebuild = true;
                            }

                            if (DBVersion != null && productVersion < DBVersion)
                                rebuild = true;
                        }
                    }
                    else
                        rebuild = false;
                }
                else
                    rebuild = false;

                // check if db rebuild is necessary or whether rebuild emailcache
                if (hasDB && !rebuild)
                {
                    // The relative path resolves against the current directory, so the settings
                    // file is found only when setup runs from the folder that contains SetupFiles.
                    if (File.Exists(".\\SetupFiles\\InstallSettings.inf")) //rebuild threshold value
                    {
                        FileStream f = File.OpenRead(".\\SetupFiles\\InstallSettings.inf");
                        StreamReader reader = new StreamReader(f);

                        string s;
                        // Every line is tested in order; a flag once set true is never cleared by
                        // a later line.
                        while ((s = reader.ReadLine()) != null)
                        {
                            // The prefix must start the line: in 'EMAILCACHEREBUILD=...' the text
                            // 'REBUILD=' sits at index 10, so such a line is handled only by the
                            // second test.
                            if (s.IndexOf("REBUILD=") == 0)
                            {
                                string[] argVals = s.Split(separators);
                                if (argVals.Length > 1)
                                {
                                    try
                                    {
                                        // Versions compare component by component and a missing
                                        // component ranks below zero, so '2.5' is less than
                                        // '2.5.0'.
                                        thresholdVersion = new Version(argVals[1]);
                                    }
                                    catch (Exception ex)
                                    {
                                        thresholdVersion = null;
                                        GlobalFileOperations.TraceException(ex, "Installation - Threshold Version", "DB Threshold Version is invalid:" + argVals[1]);
                                    }
                                }

                                // A threshold at or above the stored version forces a rebuild:
                                // REBUILD=2.5 with database 2.3 sets rebuild, while database 2.6
                                // leaves it false. An unparseable threshold is null and skips the
                                // test.
                                if (thresholdVersion != null && thresholdVersion >= DBVersion) //rebuild required
                                    rebuild = true;
                            }

                            if (s.IndexOf("EMAILCACHEREBUILD=") == 0)
                            {
                                string[] argVals = s.Split(separators);
                                Version EmailCacheRebuildVersion = null;

                                if (argVals.Length > 1)
                                {
                                    try
                                    {
                                        EmailCacheRebuildVersion = new Version(argVals[1]);
                                    }
                                    catch (Exception ex)
                                    {
                                        EmailCacheRebuildVersion = null;
                                        GlobalFileOperations.TraceException(ex, "Installation - Threshold Version", "DB Threshold Version is invalid:" + argVals[1]);
                                    }
                                }

                                // Same rule for the email cache, independent of rebuild:
                                // EMAILCACHEREBUILD=2.5 with database 2.3 sets emailCacheRebuild.
                                if (null != EmailCacheRebuildVersion && EmailCacheRebuildVersion >= DBVersion) //rebuild required
                                    emailCacheRebuild = true;
                            }
                        }
                        reader.Close();
                        f.Close();
                    }
                }

                // check pre-requisite (SQL, VSTO, .NET)
                ret = (int)SetupManager.CheckPrerequisite(out List<string> listWillInstalled);
                if (ret != 0)
                {
                    ProductInstallController.Instance.CloseBusyWithOperationForm();
                    new UserMessage(Strings.SetupErrorTitle, Strings.RegistryAccessPermissionErrorMessage);
                    return;
                }
                else //prerequisites filed check passed, let's close the busy message
                {

                    // The N4 code stops setup here; it is never offered for download.
                    if (listWillInstalled.Contains("N4"))
                    {
                        ProductInstallController.Instance.CloseBusyWithOperationForm();
                        new UserMessage(Strings.SetupErrorTitle, Strings.DotNet4NotInstalled);
                        return;
                    }

                    if (listWillInstalled.Count > 0)
                    {
                        bool start = false;

                        ProductInstallController.Instance.CloseBusyWithOperationForm();
                        using (PreInstallDialog pre = new PreInstallDialog(listWillInstalled))
                        {
                            pre.BringToFront();
                            pre.TopMost = true;
                            // OK starts the installs and Cancel ends setup; any other result
                            // leaves start false, so nothing is installed and setup continues.
                            DialogResult result = pre.ShowDialog();
                            if (result == DialogResult.OK)
                                start = true;
                            else if (result == DialogResult.Cancel)
                            {
                                new UserMessage(Strings.StatusTitle, Strings.InstallCanceled);
                                return;
                            }
                        }

                        if (start) // start install pre-requisite (sql, vsto)
                        {
                            // One dialog instance is reused for every code; a form shown with
                            // ShowDialog is hidden, not disposed, when it closes, so it can be
                            // shown again.
                            using (DownloadStatusDialog download = new DownloadStatusDialog())
                            {
                                download.BringToFront();
                                download.TopMost = true;
                                foreach (string prereq in listWillInstalled)
                                {
                                    download.ProductName = prereq;
                                    DialogResult downloadresult = download.ShowDialog();
                                    // Cancel with a nonzero ReturnValue ends setup as canceled,
                                    // any other nonzero ReturnValue is a download error, and
                                    // ReturnValue 0 moves on to the next code even after Cancel.
                                    if (downloadresult == DialogResult.Cancel && download.ReturnValue != 0)
                                    {
                                        new UserMessage(Strings.StatusTitle, Strings.InstallCanceled);
                                        return;
                                    }
                                    else if (download.ReturnValue != 0)
                                    {
                                        string downloadUrl = String.Empty;
                                        // Only V4 has a URL; other codes put an empty one in the
                                        // message.
                                        switch (prereq)
                                        {
                                            case "V4":
                                                downloadUrl = download.VSTO40Url;
                                                break;
                                        }

                                        if (!String.IsNullOrEmpty(download.downloadError))
                                        {
                                            new UserMessage(Strings.SetupErrorTitle, Strings.DownloadErrorMessage + " from " + downloadUrl + ". Detail Message: " + download.downloadError);
                                        }
                                        else
                                        {
                                            new UserMessage(Strings.SetupErrorTitle, Strings.DownloadErrorMessage + " from " + downloadUrl + ".");
                                        }

                                        return;
                                    }
                                }
                            }

                            // The V4 notice stays open while InstallPrerequisite runs and is
                            // closed by the event handler or by the check after the call.
                            if (listWillInstalled.Contains("V4"))
                            {
                                ProductInstallController.Instance.CloseBusyWithOperationForm();
                                prereqInstallInfoDialog = new InstallationInfoForm(Strings.StatusTitle, Strings.InstallVSTOMessage, 10000, new System.Drawing.Size(420, 130), false, false);
                                prereqInstallInfoDialog.Show();
                                prereqInstallInfoDialog.BringToFront();
                                prereqInstallInfoDialog.TopMost = true;
                            }
                            // Subscribed before InstallPrerequisite starts, so the event can reach
                            // the handler while the install is still running.
                            SetupManager.VSTOInstallFinished += ClosePrereqInstallInfoHandler;
                            ret = (int)SetupManager.InstallPrerequisite(listWillInstalled);

                            // need to close this dialog handler in case it has not been closed. This could happen when there are file permission issue.
                            if (prereqInstallInfoDialog != null && !prereqInstallInfoDialog.IsDisposed && prereqInstallInfoDialog.IsHandleCreated)
                            {
                                prereqInstallInfoDialog.Close();
                            }

                            if (ret != 0)
                            {
                                // Two file errors get their own messages; every other nonzero
                                // result gets the generic install error.
                                if (ret == (int)SetupManager.SetupReturnValue.DBFileIOError)
                                    new UserMessage(Strings.SetupErrorTitle, Strings.DBFileIOErrorMessage);
                                else if (ret == (int)SetupManager.SetupReturnValue.DBFileAccessError)
                                    new UserMessage(Strings.SetupErrorTitle, Strings.DBFileAccessErrorMessage);
                                else
                                    new UserMessage(Strings.SetupErrorTitle, Strings.InstallErrorMessage);

                                return;
                            }
                            else
                            {
                                ProductInstallController.Instance.CloseBusyWithOperationForm();
                                InstallationInfoForm infoForm = new InstallationInfoForm(Strings.StatusTitle, Strings.InstallPrerequisiteDone, 6000, new System.Drawing.Size(465, 160), true, false);
                                infoForm.BringToFront();
                                infoForm.TopMost = true;
                                infoForm.ShowDialog();
                            }
                        }
                    }
                }

                // check whether Aikin installed already and we talking about UNINSTALLING it
                bool aikinInstalled = false;
                bool outlookAddinInstalled = false;
                // Any registry exception, including a non-string installPath failing the cast, is
                // logged and leaves the flags as set so far, so setup goes on to install.
                try
                {
                    // Both keys are opened read-only and a missing key comes back null; either
                    // hive with a non-empty installPath counts as installed.
                    RegistryKey aikinRegKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\DorneRix\\AikinHyperSearch", false);
                    RegistryKey aikinRegKeyCU = Registry.CurrentUser.OpenSubKey("SOFTWARE\\DorneRix\\AikinHyperSearch", false);
                    string aikinInstallPath = String.Empty;

                    if (aikinRegKey != null)
                    {
                        aikinInstallPath = (String)aikinRegKey.GetValue("installPath");
                        aikinRegKey.Close();
                    }
                    if (!String.IsNullOrEmpty(aikinInstallPath))
                    {
                        aikinInstalled = true;
                    }

                    // If the user key is absent, aikinInstallPath still holds the machine value,
                    // so the next check repeats that result.
                    if (aikinRegKeyCU != null)
                    {
                        aikinInstallPath = (String)aikinRegKeyCU.GetValue("installPath");
                        aikinRegKeyCU.Close();
                    }
                    if (!String.IsNullOrEmpty(aikinInstallPath))
                    {
                        aikinInstalled = true;
                    }

                    // The Wow6432Node path is tried only when the native key is missing; the
                    // add-in counts as installed only with a non-empty Manifest value.
                    RegistryKey outlookAddin = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Office\\Outlook\\Addins\\DorneRix.Aikin.OutlookAddIn", false);
                    if (outlookAddin != null)
                    {
                        String outlookAddinPath = (String)outlookAddin.GetValue("Manifest");
                        outlookAddin.Close();

                        if (!String.IsNullOrEmpty(outlookAddinPath))
                            outlookAddinInstalled = true;
                    }
                    else
                    {
                        outlookAddin = Registry.LocalMachine.OpenSubKey("Software\\Wow6432Node\\Microsoft\\Office\\Outlook\\Addins\\DorneRix.Aikin.OutlookAddIn", false);
                        if (outlookAddin != null)
                        {
                            String outlookAddinPath = (String)outlookAddin.GetValue("Manifest");
                            outlookAddin.Close();

                            if (!String.IsNullOrEmpty(outlookAddinPath))
                                outlookAddinInstalled = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    GlobalFileOperations.TraceException(ex, "Uninstallation - Registry Check", "Registry access failed." );
                }

                // OK with the main box checked uninstalls the app, OK with only the add-in box
                // removes the add-in, and Cancel ends setup; OK with neither box, or any other
                // result, falls through to the install steps below.
                if (aikinInstalled || outlookAddinInstalled)
                {
                    ProductInstallController.Instance.CloseBusyWithOperationForm();

                    using (UninstallationDialog uninstall = new UninstallationDialog(aikinInstalled, outlookAddinInstalled))
                    {
                        uninstall.BringToFront();
                        uninstall.TopMost = true;
                        DialogResult result = uninstall.ShowDialog();
                        if (result == DialogResult.OK)
                        {
                            // uninstall Aikin & Aikin outlook addin
                            if (uninstall.AikinChecked)
                            {
                                // Running processes must be stopped first and declining either
                                // prompt cancels; IsProcessRunning matches by substring, while
                                // KillProcess matches the exact name.
                                if (IsProcessRunning("Aikin"))
                                {
                                    DialogResult killAikin = MessageBox.Show("In order to uninstall Aikin we need to stop Aikin first. Would you like us to stop Aikin?", "Stop Aikin", MessageBoxButtons.YesNo);
                                    if (killAikin == DialogResult.Yes)
                                    {
                                        KillProcess("Aikin");
                                        // Process.Kill returns before the process has exited, so
                                        // the pause gives it time to end before msiexec runs.
                                        System.Threading.Thread.Sleep(TimeSpan.FromSeconds(5));
                                    }
                                    else
                                    {
                                        new FinishedDialog("Aikin uninstallation", "Aikin uninstallation was canceled.", false);
                                        return;
                                    }
                                }

                                if (IsProcessRunning(@"OUTLOOK"))
                                {
                                    DialogResult killOutlook = MessageBox.Show("In order to uninstall Aikin we need to stop Outlook. Would you like us to stop Outlook?", "Stop Outlook", MessageBoxButtons.YesNo);

                                    if (killOutlook == DialogResult.Yes)
                                    {
                                        KillProcess(@"OUTLOOK");
                                        System.Threading.Thread.Sleep(TimeSpan.FromSeconds(2));
                                    }
                                    else
                                    {
                                        new FinishedDialog("Aikin uninstallation", "Aikin uninstallation was canceled.", false);
                                        return;
                                    }
                                }

                                // Also deletes the add-in registry keys whatever the checkbox
                                // state; AddinChecked only changes the success text below.
                                ret = UninstallPreviousVersion();

                                // -1 means msiexec.exe was not found; other nonzero values are
                                // msiexec exit codes.
                                if (ret != 0)
                                {
                                    MessageBox.Show("Failed to uninstall Aikin.", "Uninstallation Error.", MessageBoxButtons.OK);
                                    return;
                                }
                                else
                                {
                                    if (uninstall.AddinChecked)
                                        new FinishedDialog("Aikin uninstallation", "Aikin and Outlook Add-in were uninstalled successfully.", true);
                                    else
                                        new FinishedDialog("Aikin uninstallation", "Aikin was uninstalled successfully.", true);

                                    return;
                                }
                            }
                            else // only uninstall Aikin outlook addin
                            {
                                // Add-in-only removal: stop processes, delete the registry keys,
                                // clear the application cache and leave the removal marker.
                                if (uninstall.AddinChecked)
                                {
                                    if (IsProcessRunning("Aikin"))
                                    {
                                        DialogResult killAikin = MessageBox.Show("In order to uninstall the Add-in we need to stop Aikin first. Would you like us to stop Aikin?", "Stop Aikin", MessageBoxButtons.YesNo);
                                        if (killAikin == DialogResult.Yes)
                                        {
                                            KillProcess("Aikin");
                                            System.Threading.Thread.Sleep(TimeSpan.FromSeconds(5));
                                        }
                                        else
                                        {
                                            new FinishedDialog("Aikin uninstallation", "Aikin uninstallation was canceled.", false);
                                            return;
                                        }
                                    }

                                    if (IsProcessRunning(@"OUTLOOK"))
                                    {
                                        DialogResult killOutlook = MessageBox.Show("In order to uninstall Outlook addin we need to stop Outlook. Would you like us to stop Outlook?", "Stop Outlook", MessageBoxButtons.YesNo);

                                        if (killOutlook == DialogResult.Yes)
                                        {
                                            KillProcess(@"OUTLOOK");
                                            System.Threading.Thread.Sleep(TimeSpan.FromSeconds(2));
                                        }
                                        else
                                        {
                                            new FinishedDialog("Outlook addin uninstallation", "Outlook addin uninstallation was canceled.", false);
                                            return;
                                        }
                                    }

                                    try
                                    {
                                        // Fails when a key cannot be opened for writing or cannot
                                        // be deleted.
                                        UninstallAllOutlookAddinRegistryKeys();
                                    }
                                    catch (Exception)
                                    {
                                        MessageBox.Show("Failed to uninstall Aikin Outlook addin.", "Uninstallation Error.", MessageBoxButtons.OK);
                                        return;
                                    }

                                    //need to rung process to clear cache so the add-in disappears right away.
                                    Process proc = new System.Diagnostics.Process();
                                    ProcessStartInfo start = new ProcessStartInfo();
                                    start.WindowStyle = ProcessWindowStyle.Normal;
                                    start.FileName = "cmd.exe";
                                    start.Arguments = "/C rundll32 dfshim CleanOnlineAppCache";
                                    proc.StartInfo = start;
                                    // Started without waiting, so the success dialog can appear
                                    // before the cache cleanup finishes.
                                    proc.Start();

                                    // The AikinData folder is created first when it does not exist.
                                    System.IO.Directory.CreateDirectory(akinDataPath);
                                    // File.Create returns an open stream, and Close releases it so
                                    // the empty marker is not left locked; the marker stays until
                                    // a later run reaches the install path.
                                    if (!File.Exists(akinDataPath + "\\" + RemoveAddinFileName))
                                        File.Create(akinDataPath + "\\" + RemoveAddinFileName).Close();
                                    new FinishedDialog("Outlook addin uninstallation", "Outlook Add-in was uninstalled Successfully.", true);
                                    return;
                                }
                            }
                        }
                        else if (result == DialogResult.Cancel)
                        {
                            new UserMessage(Strings.StatusTitle, Strings.InstallCanceled);
                            return;
                        }
                    }
                }

                // FileMode.Create replaces any earlier file; RebuildAtNextStart is written
                // whenever either flag is set, so an email-cache-only rebuild still produces both
                // lines.
                if (rebuild || emailCacheRebuild)
                {
                    if (!System.IO.Directory.Exists(akinDataPath))
                    {
                        System.IO.Directory.CreateDirectory(akinDataPath);
                    }
                    FileStream instructionsFile = new FileStream(akinDataPath + "\\InitializationInstructions.akn", FileMode.Create, FileAccess.Write);
                    StreamWriter instructionsWriter = new StreamWriter(instructionsFile);
                    instructionsWriter.WriteLine("RebuildAtNextStart=TRUE;");
                    if (emailCacheRebuild)
                    {
                        instructionsWriter.WriteLine("EmailCacheRebuildNextStart=TRUE;");
                    }
                    instructionsWriter.Close();
                    instructionsFile.Close();
                }

                // check whether this is uninstall
                if (File.Exists(akinDataPath + "\\" + RemoveAddinFileName))
                    File.Delete(akinDataPath + "\\" + RemoveAddinFileName);

                ProductInstallController.Instance.CloseBusyWithOperationForm();
                ret = (int)SetupManager.StartMSI(runMSI);
            }
            catch (Exception e)
            {
                // Any uncaught exception, including one from the registry cleanup inside
                // UninstallPreviousVersion, shows the generic error with its message and stack
                // trace.
                ProductInstallController.Instance.CloseBusyWithOperationForm();
                new UserMessage(Strings.SetupErrorTitle, Strings.GenericErrorMessage + " Detailed Message: " + e.Message + "Stack Trace: " + e.StackTrace);
            }
        }

        /// <summary>
        /// Deletes the add-in key under four parents: the user and machine hives, each in its
        /// Wow6432Node and native path. The child is opened only to test that it exists and is
        /// closed before DeleteSubKey. Opening a machine key for writing without rights, or
        /// deleting a key that has subkeys, throws to the caller.
        /// </summary>
        static void UninstallAllOutlookAddinRegistryKeys()
        {
            RegistryKey addinRegKey = Registry.CurrentUser.OpenSubKey("Software\\Wow6432Node\\Microsoft\\Office\\Outlook\\Addins", true);
            if (addinRegKey != null)
            {
                RegistryKey addinKey = addinRegKey.OpenSubKey("DorneRix.Aikin.OutlookAddIn");
                if (addinKey != null)
                {
                    addinKey.Close();
                    addinRegKey.DeleteSubKey("DorneRix.Aikin.OutlookAddIn");
                }
                addinRegKey.Close();
            }

            addinRegKey = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Office\\Outlook\\Addins", true);
            if (addinRegKey != null)
            {
                RegistryKey addinKey = addinRegKey.OpenSubKey("DorneRix.Aikin.OutlookAddIn");
                if (addinKey != null)
                {
                    addinKey.Close();
                    addinRegKey.DeleteSubKey("DorneRix.Aikin.OutlookAddIn");
                }
                addinRegKey.Close();
            }

            addinRegKey = Registry.LocalMachine.OpenSubKey("Software\\Wow6432Node\\Microsoft\\Office\\Outlook\\Addins", true);
            if (addinRegKey != null)
            {
                RegistryKey addinKey = addinRegKey.OpenSubKey("DorneRix.Aikin.OutlookAddIn");
                if (addinKey != null)
                {
                    addinKey.Close();
                    addinRegKey.DeleteSubKey("DorneRix.Aikin.OutlookAddIn");
                }
                addinRegKey.Close();
            }

            addinRegKey = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Office\\Outlook\\Addins", true);
            if (addinRegKey != null)
            {
                RegistryKey addinKey = addinRegKey.OpenSubKey("DorneRix.Aikin.OutlookAddIn");
                if (addinKey != null)
                {
                    addinKey.Close();
                    addinRegKey.DeleteSubKey("DorneRix.Aikin.OutlookAddIn");
                }
                addinRegKey.Close();
            }
        }

        /// <summary>
        /// Handles SetupManager.VSTOInstallFinished; Invoke runs Close on the dialog's own thread.
        /// The guards skip a dialog that was never created, is already disposed or has no window
        /// handle.
        /// </summary>
        void ClosePrereqInstallInfoHandler()
        {
            if (prereqInstallInfoDialog != null && !prereqInstallInfoDialog.IsDisposed && prereqInstallInfoDialog.IsHandleCreated)
            {
                prereqInstallInfoDialog.Invoke((MethodInvoker)(() => prereqInstallInfoDialog.Close()));
            }
        }

        /// <summary>
        /// Runs msiexec from the system drive to uninstall the fixed product code, blocks until it
        /// exits, then removes the add-in keys. Returns msiexec's exit code, or -1 when msiexec.exe
        /// is absent.
        /// </summary>
        static int UninstallPreviousVersion()
        {
            string productCode = "15B0005C-A0B2-4B96-96E9-9817592A9600";
            int exitCode = -1;
            string workingDir = Directory.GetCurrentDirectory() + "\\";
            // With SystemDrive C: the path becomes C:\Windows\System32\msiexec.exe.
            string sysDrive = Environment.GetEnvironmentVariable("SystemDrive");
            string actualMsiPath = sysDrive + "\\Windows\\System32\\msiexec.exe";

            if (File.Exists(actualMsiPath))
            {
                System.Diagnostics.Process process = new Process();
                // Configure the process using the StartInfo properties.
                process.StartInfo.FileName = actualMsiPath;
                process.StartInfo.WorkingDirectory = workingDir;
                // The code goes in braces as msiexec's product-code argument, and /qb asks for its
                // basic progress UI.
                process.StartInfo.Arguments = @"/uninstall {" + productCode + @"} /qb";
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.Verb = "runas";
                process.StartInfo.CreateNoWindow = false;
                process.Start();
                process.WaitForExit();// Waits here for the process to exit.
                exitCode = process.ExitCode;
            }

            // Runs even after a failed or skipped msiexec call; an exception here goes to the
            // caller.
            UninstallAllOutlookAddinRegistryKeys();

            return exitCode;
        }

        /// <summary>
        /// Case-insensitive substring test over all processes: 'Aikin' matches any name containing
        /// AIKIN, but a name containing AIKINSETUP, such as 'AikinSetup', is skipped.
        /// </summary>
        public static Boolean IsProcessRunning(String processName)
        {
            foreach (Process proc in Process.GetProcesses())
            {
                if (proc.ProcessName.ToUpperInvariant().Contains(processName.ToUpperInvariant()) && !proc.ProcessName.ToUpperInvariant().Contains(@"AIKINSETUP"))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// GetProcessesByName needs the exact name without .exe. Any exception is swallowed and
        /// ends the loop, so processes after a failing Kill keep running.
        /// </summary>
        public static void KillProcess(string processName)
        {
            try
            {
                Process[] proc = Process.GetProcessesByName(processName);
                if (proc.Length > 0)
                {
                    for (int i = 0; i < proc.Length; i++) proc[i].Kill();
                }
            }
            catch { }
        }

        /// <summary>
        /// Empty until the constructor sets it from Application.ProductVersion.
        /// </summary>
        public static string ProductVersion = string.Empty;
    }
}
