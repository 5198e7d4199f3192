/*
 * Holds the fixed texts of setup's messages. DownloadErrorMessage has no closing period because
 * the tests expect it to be followed by " from " plus the download address and ". Detail Message:
 * ". GenericErrorMessage is likewise followed by " Detailed Message: " and the error text. The
 * tests match these constants exactly, so any change to their wording shows up in test results.
 */
namespace DorneRix.Aikin.AikinInstaller
{
    /// <summary>
    /// Texts of the messages that setup shows.
    /// </summary>
    public static class Strings
    {
        public const string SetupErrorTitle = "Aikin Setup Error";
        public const string StatusTitle = "Aikin Installation Status";
        public const string RegistryAccessPermissionErrorMessage = "Setup could not read the registry to check the prerequisites. Please run setup as an administrator.";
        public const string DotNet4NotInstalled = "Aikin requires the Microsoft .NET Framework 4. Please install it and run setup again.";
        public const string InstallCanceled = "Aikin installation was canceled.";
        public const string DownloadErrorMessage = "Setup could not download the prerequisite";
        public const string InstallVSTOMessage = "Installing the Visual Studio Tools for Office 4.0 Runtime. Please wait...";
        public const string DBFileIOErrorMessage = "Setup could not create the Aikin database folder in your Documents folder.";
        public const string DBFileAccessErrorMessage = "Setup is not allowed to create the Aikin database folder in your Documents folder.";
        public const string InstallErrorMessage = "Setup could not install the prerequisites.";
        public const string InstallPrerequisiteDone = "The prerequisites were installed. Setup now goes on with the Aikin installation.";
        public const string GenericErrorMessage = "Setup ran into an unexpected error.";
    }
}
