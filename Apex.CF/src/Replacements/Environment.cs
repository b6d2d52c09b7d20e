/*
 * Resolves special folder paths on the device through SHGetSpecialFolderPath in coredll.
 * GetFolderPath maps a subset of the public SpecialFolder values to private CSIDL numbers. It
 * fetches the path into a fixed character buffer and turns it into a string up to its first null.
 * Any other folder throws NotImplementedException. The constructor is private, so the class is
 * used only through its static method.
 */
using System;
using System.Runtime.InteropServices;
using Apex.CF.Win32API;

namespace Apex.CF.Replacements
{
    public sealed class Environment
	{
		#region CSIDL_XX
		    private enum CSIDL : int 
			{
			CSIDL_DESKTOP =                      0x0,

			CSIDL_PROGRAMS =                     0x0002,
			CSIDL_CONTROLS =                     0x0003,
			CSIDL_PRINTERS =                     0x0004,
			CSIDL_PERSONAL =                     0x0005,
			CSIDL_FAVORITES_GRYPHON =            0x0006,
			CSIDL_STARTUP =                      0x0007,
			CSIDL_RECENT =                       0x0008,
			CSIDL_SENDTO =                       0x0009,
			CSIDL_BITBUCKET =                    0x000a,
			CSIDL_STARTMENU =                    0x000b,
			CSIDL_DESKTOPDIRECTORY =             0x0010,
			CSIDL_DRIVES =                       0x0011,
			CSIDL_NETWORK =                      0x0012,
			CSIDL_NETHOOD =                      0x0013,
			CSIDL_FONTS =                        0x0014,
			CSIDL_TEMPLATES =                    0x0015,
			CSIDL_FAVORITES =                    0x0016,
		} ;

		#endregion

		[MonoTODO]
		public enum SpecialFolder
		{
			Programs = 2,
			Personal = 5,
			MyDocuments = Personal,
			Favorites = 6,
			Startup = 7,
			Recent = 8,
			SendTo = 9,
			StartMenu = 11,
			DesktopDirectory = 16,
			Templates = 21,
			ApplicationData =  26,
			LocalApplicationData = 28,
			InternetCache = 32,
			Cookies = 33,
			History = 34,
			CommonApplicationData = 35,
			System = 37,
			ProgramFiles = 38,
			CommonProgramFiles = 43,
		}

		private Environment ()
		{
			// Nothing here.
		}
			
		[DllImport("coredll.dll", CharSet = CharSet.Unicode)]
		private static extern int SHGetSpecialFolderPath(
			IntPtr hwndOwner, 
			[Out] char []lpszPath, 
			CSIDL nFolder,
			int fCreate);

		private static string GetSpecialFolderLocation(CSIDL nFolder)
		{
			// The buffer holds 260 characters, the MAX_PATH length, and fCreate 0 asks the shell
			// not to create a missing folder.
			char[] sPath = new char[WindowsAPI.MAX_PATH];
			SHGetSpecialFolderPath(IntPtr.Zero, sPath, nFolder, 0);
			return StringHelper.NullTerminatedCharacterArrayToString(sPath);
		}


		public static string GetFolderPath (Environment.SpecialFolder folder)
		{
			// The mapping goes by name, not by number: Favorites (6) goes to CSIDL_FAVORITES (0x16),
			// while DesktopDirectory, Programs, Personal, Startup and Recent share their numbers.
			switch(folder)
			{
				case SpecialFolder.DesktopDirectory:
					return (GetSpecialFolderLocation(CSIDL.CSIDL_DESKTOPDIRECTORY));
				case SpecialFolder.Programs:
					return (GetSpecialFolderLocation(CSIDL.CSIDL_PROGRAMS));
				case SpecialFolder.Personal:
					return(GetSpecialFolderLocation(CSIDL.CSIDL_PERSONAL));
				case SpecialFolder.Startup:
					return (GetSpecialFolderLocation(CSIDL.CSIDL_STARTUP));
				case SpecialFolder.Recent:
					return (GetSpecialFolderLocation(CSIDL.CSIDL_RECENT));
				case SpecialFolder.Favorites:
					return(GetSpecialFolderLocation(CSIDL.CSIDL_FAVORITES));
				// Every other SpecialFolder value, including those with no CSIDL entry here, lands
				// in this branch.
				default:
					throw new NotImplementedException();

			}
		}
	}
}
