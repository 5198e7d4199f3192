/*
 * Runs setup end to end in a child process and checks three things: its printed output, a log of
 * the external commands it starts, and the files it leaves in the data folder. Each test seeds
 * registry entries and scripted dialog answers through SetupRun.Run, then asserts on run.Output,
 * run.StubLog and the files. A fresh SetupRun per test keeps the registry, output and log of one
 * test away from the next.
 */
using System.IO;
using NUnit.Framework;

namespace DorneRix.Aikin.AikinInstaller.Tests
{
    /// <summary>
    /// Each test runs the whole setup, as Program starts it, in a child process of its own.
    /// </summary>
    [TestFixture]
    public class InstallerContextTests
    {
        /// <summary>
        /// Each entry is written as hive\key|value name|data, and Left relies on this layout.
        /// </summary>
        const string DotNet4 = @"HKLM\SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full|Install|1";
        const string SqlExpress = @"HKLM\SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\SQL|SQLEXPRESS|MSSQL10_50.SQLEXPRESS";
        const string Vsto = @"HKLM\SOFTWARE\Microsoft\VSTO Runtime Setup\v4R|Install|1";
        const string VstoWow = @"HKLM\SOFTWARE\Wow6432Node\Microsoft\VSTO Runtime Setup\v4R|Install|1";
        const string AikinInstalled = @"HKLM\SOFTWARE\DorneRix\AikinHyperSearch|installPath|C:\Program Files\Aikin";
        const string Addin = @"HKLM\Software\Microsoft\Office\Outlook\Addins\DorneRix.Aikin.OutlookAddIn|Manifest|C:\Program Files\Aikin\Addin.vsto";
        const string AddinWow = @"HKLM\Software\Wow6432Node\Microsoft\Office\Outlook\Addins\DorneRix.Aikin.OutlookAddIn|Manifest|C:\Program Files\Aikin\Addin.vsto";
        const string AddinUser = @"HKCU\Software\Microsoft\Office\Outlook\Addins\DorneRix.Aikin.OutlookAddIn|Manifest|C:\Program Files\Aikin\Addin.vsto";

        /// <summary>
        /// Created in SetUp and disposed in TearDown, so every test starts from an empty run.
        /// </summary>
        SetupRun run;

        /// <summary>
        /// The line by which the child reports that the key of a registry value is still there.
        /// </summary>
        static string Left(string value)
        {
            // Keeps only the key path. For AikinInstalled this gives "left:
            // HKLM\SOFTWARE\DorneRix\AikinHyperSearch".
            return "left: " + value.Split('|')[0];
        }

        [SetUp]
        public void SetUp()
        {
            run = new SetupRun();
        }

        [TearDown]
        public void TearDown()
        {
            run.Dispose();
        }

        [Test]
        public void StartShowsBusyNoticeThenStartsProductPackage()
        {
            run.Run(DotNet4, SqlExpress, Vsto, "busy-gate");

            Assert.That(run.Output, Does.Contain("Starting Aikin installation"));
            // Passing run.Output as the message makes a failed assert show what the child printed.
            Assert.That(run.StubLogWith("msiexec /i"), Does.Contain("msiexec /i " + run.Root + "/work\\SetupFiles\\Aikin.msi"), run.Output);
        }

        [Test]
        public void RebuildDecisionWritesInitializationInstructions()
        {
            Directory.CreateDirectory(run.DataPath);
            // No settings file is written here, so the default thresholds apply, and a version 1.0
            // database gets both flags.
            SetupRun.WriteDb(run.DbFile, "1.0");

            run.Run(DotNet4, SqlExpress, Vsto);

            Assert.That(File.ReadAllText(Path.Combine(run.DataPath, "InitializationInstructions.akn")), Is.EqualTo("RebuildAtNextStart=TRUE;\nEmailCacheRebuildNextStart=TRUE;\n"));
        }

        /// <summary>
        /// Both thresholds are inclusive; a database newer than the product, or one whose info
        /// file or version cannot be read, is rebuilt whatever the thresholds say.
        /// </summary>
        [TestCase("0.8", "RebuildAtNextStart=TRUE;\n")]
        [TestCase("0.8.1", null)]
        [TestCase("99.0", "RebuildAtNextStart=TRUE;\n")]
        [TestCase("0.x", "RebuildAtNextStart=TRUE;\n")]
        [TestCase(null, "RebuildAtNextStart=TRUE;\n")]
        public void RebuildRules(string dbVersion, string instructions)
        {
            // With REBUILD=0.8 and EMAILCACHEREBUILD=0.5, version 0.8 is at or below 0.8 but above
            // 0.5, so only the rebuild line is written. Version 0.8.1 is above both thresholds, so
            // no file is written and the check reads null.
            File.WriteAllText(run.SettingsFile, "REBUILD=0.8\nEMAILCACHEREBUILD=0.5\n");
            Directory.CreateDirectory(run.DataPath);
            SetupRun.WriteDb(run.DbFile, dbVersion);

            run.Run(DotNet4, SqlExpress, Vsto);

            string file = Path.Combine(run.DataPath, "InitializationInstructions.akn");
            Assert.That(File.Exists(file) ? File.ReadAllText(file) : null, Is.EqualTo(instructions));
            // The product package is started whatever the rebuild outcome.
            Assert.That(run.StubLogWith("msiexec /i"), Does.Contain("msiexec /i"));
        }

        [Test]
        public void MissingDotNet4Stops()
        {
            run.Run(SqlExpress, Vsto);

            Assert.That(run.Output, Does.Contain(Strings.DotNet4NotInstalled));
            // An empty stub log shows that setup started no command before stopping.
            Assert.That(run.StubLog, Is.Empty);
        }

        [Test]
        public void MissingPrerequisitesAreListed()
        {
            run.Run(DotNet4, "Cancel Installation");

            // Each missing item is listed as "- name \n", with a space before the newline, in this
            // order.
            Assert.That(run.Output, Does.Contain("- SQL Server Express \n- VSTO 4.0 Runtime \n"));
            Assert.That(run.Output, Does.Contain(Strings.InstallCanceled));
            Assert.That(run.StubLog, Is.Empty);
        }

        [Test]
        public void VstoUnderWow6432NodeCountsAsInstalled()
        {
            // The Wow6432Node entry satisfies the VSTO check, so only SQL Server Express is
            // listed.
            run.Run(DotNet4, VstoWow, "Cancel Installation");

            Assert.That(run.Output, Does.Contain("- SQL Server Express").And.Not.Contains("VSTO 4.0 Runtime"));
        }

        [Test]
        public void PrerequisitesAreDownloadedAndInstalled()
        {
            run.ServeInstallers(true);

            run.Run(DotNet4, "Download and Install");

            Assert.That(run.Output, Does.Contain(Strings.InstallPrerequisiteDone));
            // Installs run in a fixed order: SQL Server Express first, then VSTO, then the product
            // package.
            Assert.That(run.StubLogWith("msiexec /i"), Does.StartWith("SQLEXPR_x86_ENU.exe /q /ACTION=Install").And.Contains("\nvstor_redist.exe /q /norestart\nmsiexec /i"));
            Assert.That(Directory.Exists(run.DataPath));
        }

        [Test]
        public void CanceledDownloadCancelsInstallation()
        {
            run.ServeInstallers(false);

            run.Run(DotNet4, SqlExpress, "Download and Install", "Cancel");

            Assert.That(run.Output, Does.Contain(Strings.InstallCanceled));
            Assert.That(run.StubLog, Is.Empty);
        }

        [Test]
        public void FailedDownloadShowsItsAddressAndError()
        {
            // Nothing is served, so the VSTO download fails. SQL Server Express is already
            // present, so VSTO is the only download.
            run.Run(DotNet4, SqlExpress, "Download and Install");

            Assert.That(run.Output, Does.Contain(Strings.DownloadErrorMessage + " from http://127.0.0.1:8765/vstor_redist.exe. Detail Message: "));
            Assert.That(run.StubLog, Is.Empty);
        }

        [Test]
        public void DatabaseFolderErrorsAfterSqlExpressInstall()
        {
            run.ServeInstallers(true);
            // A plain file at DataPath blocks creation of the folder there, which gives the IO
            // error.
            File.WriteAllText(run.DataPath, "");
            run.Run(DotNet4, Vsto, "Download and Install");
            Assert.That(run.Output, Does.Contain(Strings.DBFileIOErrorMessage));

            // With HOME pointed at /sys, the folder cannot be created there, so the access error
            // is shown instead.
            run.Start.EnvironmentVariables["HOME"] = "/sys";
            run.Run(DotNet4, Vsto, "Download and Install");
            Assert.That(run.Output, Does.Contain(Strings.DBFileAccessErrorMessage));
            // Across both runs, the product package is never started.
            Assert.That(run.StubLog, Does.Not.Contain("msiexec"));
        }

        [TestCase("0", "Aikin and Outlook Add-in were uninstalled successfully.")]
        [TestCase("1603", "Failed to uninstall Aikin.")]
        public void UninstallAikinWithAddin(string msiexecExitCode, string message)
        {
            // Sets the exit code the msiexec stub returns: 0 for success and 1603 for failure.
            run.Start.EnvironmentVariables["MSIEXEC_EXIT_CODE"] = msiexecExitCode;

            run.Run(DotNet4, SqlExpress, Vsto, AikinInstalled, Addin, AddinUser, "Uninstall");

            Assert.That(run.StubLog, Is.EqualTo("msiexec /uninstall {15B0005C-A0B2-4B96-96E9-9817592A9600} /qb\n"));
            Assert.That(run.Output, Does.Contain(message));
            // The Aikin key stays in the registry while the machine and user add-in keys are
            // removed. This holds even when msiexec fails.
            Assert.That(run.Output, Does.Contain(Left(AikinInstalled)).And.Not.Contains(Left(Addin)).And.Not.Contains(Left(AddinUser)));
        }

        [Test]
        public void UninstallAddinAlone()
        {
            Directory.CreateDirectory(run.DataPath);

            run.Run(DotNet4, SqlExpress, Vsto, AddinWow, AddinUser, "Uninstall");

            // Removing the add-in alone starts only the cache clean command, with no msiexec call.
            Assert.That(run.StubLog, Is.EqualTo("cmd /C rundll32 dfshim CleanOnlineAppCache\n"));
            Assert.That(run.Output, Does.Contain("Outlook Add-in was uninstalled Successfully.").And.Not.Contains(Left(AddinWow)).And.Not.Contains(Left(AddinUser)));
            // The marker file goes into the data folder, which is why the test creates that folder
            // first.
            Assert.That(File.Exists(Path.Combine(run.DataPath, "REMADDIN.akn")));
        }

        [Test]
        public void DeclinedStopPromptCancelsUninstall()
        {
            string aikin = Path.Combine(run.Root, "Aikin");
            // A copy of sleep named Aikin keeps a process of that name running while setup checks,
            // and the "No" answer then declines the stop prompt.
            File.Copy("/bin/sleep", aikin);
            run.StartProcess(aikin, "60");

            run.Run(DotNet4, SqlExpress, Vsto, AikinInstalled, "Uninstall", "No");

            Assert.That(run.Output, Does.Contain("Aikin uninstallation was canceled."));
            Assert.That(run.StubLog, Is.Empty);
        }

        [Test]
        public void UnexpectedErrorShowsGenericMessageWithDetail()
        {
            // The extra Sub entry gives the add-in key a subkey, so deleting that key fails, and
            // the error detail appears after the generic message.
            run.Run(DotNet4, SqlExpress, Vsto, AikinInstalled, Addin, Addin.Replace("OutlookAddIn|", @"OutlookAddIn\Sub|"), "Uninstall");

            Assert.That(run.Output, Does.Contain(Strings.GenericErrorMessage + " Detailed Message: Registry key has subkeys"));
        }
    }
}
