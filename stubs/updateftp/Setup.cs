// Stands in for the installer of a newer RCT Console version: the single file in the update zip
// (updates/RCTConsole_Contoso_1-0-1-0.zip) that WSD9FtpClient unzips and starts. It installs
// nothing; it only notes beside itself that it was started, so a run can see the hand-over.
// The zip is made with:
//   mcs -out:/tmp/RCTConsoleSetup.exe Setup.cs
//   /usr/bin/python3 -c "import zipfile; zipfile.ZipFile('updates/RCTConsole_Contoso_1-0-1-0.zip', 'w', zipfile.ZIP_DEFLATED).write('/tmp/RCTConsoleSetup.exe', 'RCTConsoleSetup.exe')"
using System;
using System.IO;

class Setup
{
    static void Main(string[] args)
    {
        string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RCTConsoleSetup.log");
        File.AppendAllText(log, string.Format("{0:s} installer started{1}", DateTime.Now, Environment.NewLine));
    }
}
