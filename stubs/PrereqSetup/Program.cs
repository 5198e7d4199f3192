// Stand-in for the SQL Server Express and VSTO 4.0 runtime installers that setup downloads. It
// installs nothing: it records its file name and arguments and exits 0. It is a managed program
// because a downloaded file has no run bit, and Mono runs a managed .exe started by full path.
using System;
using System.IO;

static class Program
{
    static void Main(string[] args)
    {
        string log = Environment.GetEnvironmentVariable("STUB_LOG") ?? "/tmp/aikin-stubs.log";
        string name = Path.GetFileName(Environment.GetCommandLineArgs()[0]);
        File.AppendAllText(log, name + " " + string.Join(" ", args) + Environment.NewLine);
    }
}
