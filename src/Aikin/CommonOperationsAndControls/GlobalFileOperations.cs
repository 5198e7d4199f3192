using System;
using System.IO;

namespace DorneRix.Aikin.CommonOperationsAndControls
{
    public static class GlobalFileOperations
    {
        const string TraceFileName = "AikinSetupTrace.log";

        /// <summary>
        /// Appends one dated line to the trace file in the temp folder. The AikinData folder is
        /// left alone, since setup decides things by whether it exists.
        /// </summary>
        public static void TraceException(Exception ex, string operation, string message)
        {
            File.AppendAllText(Path.Combine(Path.GetTempPath(), TraceFileName),
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + operation + ": " + message + " " + ex.GetType().FullName + ": " + ex.Message + Environment.NewLine);
        }
    }
}
