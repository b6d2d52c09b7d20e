/*
 * Points the replacement My Documents lookup and the registry reader at temporary locations
 * through the PLUSDRAW_MYDOCUMENTS and PLUSDRAW_REGISTRY environment variables, then reads them
 * back the way the program does. The registry comes from a text file in .reg format holding one
 * key with one DWORD value. Opening the key, querying a present and an absent value, and opening
 * an absent key check both the success result 0 and the nonzero failure results. The finally block
 * restores both variables and deletes whatever the test left behind.
 */
using System;
using System.IO;
using Xunit;
using Apex.CF.Win32API;
using Repl = Apex.CF.Replacements;

namespace PlusDraw.Tests.CF
{
    // The program's own callers of the host: the My Documents folder (Environment.GetFolderPath
    // over SHGetSpecialFolderPath) and the Bluetooth COM port the list window reads from the
    // registry (RegistryAPI, as Form_Document.DistoCOMPort does).
    public class HostCallersTests
    {
        [Fact]
        public void MyDocumentsAndTheRegistryReachThePrograms()
        {
            // A new GUID keeps repeated or parallel runs from sharing paths, and the .reg file
            // sits beside the folder under the same name.
            string dir = Path.Combine(Path.GetTempPath(), "pd-host-" + Guid.NewGuid().ToString("N"));
            string reg = dir + ".reg";
            // Environment variables are process-wide, so the previous values are saved and put
            // back afterwards, including null when a variable was unset.
            string oldDocs = Environment.GetEnvironmentVariable("PLUSDRAW_MYDOCUMENTS");
            string oldReg = Environment.GetEnvironmentVariable("PLUSDRAW_REGISTRY");
            try
            {
                Environment.SetEnvironmentVariable("PLUSDRAW_MYDOCUMENTS", dir);
                // A trailing slash on the returned path is trimmed, so the test accepts the folder
                // with or without one.
                Assert.Equal(dir, Repl.Environment.GetFolderPath(Repl.Environment.SpecialFolder.MyDocuments).TrimEnd('/'));

                // The value is written as dword:00000005, a hexadecimal DWORD, so the query below
                // must yield 5.
                File.WriteAllText(reg, "[HKEY_LOCAL_MACHINE\\SOFTWARE\\Widcomm\\BtConfig\\Applications\\0001]\n\"ComPortNumber\"=dword:00000005\n");
                Environment.SetEnvironmentVariable("PLUSDRAW_REGISTRY", reg);
                IntPtr hKey;
                Assert.Equal(0, RegistryAPI.RegOpenKeyEx(RegistryAPI.HKeyRoots.HKEY_LOCAL_MACHINE, @"SOFTWARE\Widcomm\BtConfig\Applications\0001", 0, 0, out hKey));
                uint port = 0;
                Assert.Equal(0, RegistryAPI.RegQueryDWORD(hKey, "ComPortNumber", IntPtr.Zero, ref port));
                Assert.Equal(5u, port);
                // A value missing from an existing key must give a nonzero result; port is not
                // checked after this call.
                Assert.NotEqual(0, RegistryAPI.RegQueryDWORD(hKey, "Missing", IntPtr.Zero, ref port));
                RegistryAPI.RegCloseKey(hKey);
                Assert.NotEqual(0, RegistryAPI.RegOpenKeyEx(RegistryAPI.HKeyRoots.HKEY_LOCAL_MACHINE, @"SOFTWARE\Nothing", 0, 0, out hKey));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PLUSDRAW_MYDOCUMENTS", oldDocs);
                Environment.SetEnvironmentVariable("PLUSDRAW_REGISTRY", oldReg);
                // The test never creates dir itself, so it is deleted only if something else
                // created it.
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
                File.Delete(reg);
            }
        }
    }
}
