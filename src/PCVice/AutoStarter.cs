using System;
using Microsoft.Win32;

namespace PCVice
{
	/// <summary>
	/// Starts PCVMon with Windows through a Run value of the current user.
	/// </summary>
	public class AutoStarter
	{
		private const string RUN_LOCATION = "Software\\Microsoft\\Windows\\CurrentVersion\\Run";
		private const string VALUE_NAME = "PCVMon";

		public static bool IsAutoStartEnabled
		{
			get
			{
				RegistryKey pKey = Registry.CurrentUser.OpenSubKey(RUN_LOCATION);
				if(pKey == null)
					return false;

				object pValue = pKey.GetValue(VALUE_NAME);
				pKey.Close();
				return (pValue != null);
			}
		}

		/// <summary>
		/// CreateSubKey also creates the Run key when it is absent. SetValue replaces any earlier
		/// PCVMon value, so repeated calls leave one entry.
		/// </summary>
		public static void SetAutoStart(string sFilename)
		{
			RegistryKey pKey = Registry.CurrentUser.CreateSubKey(RUN_LOCATION);
			pKey.SetValue(VALUE_NAME, sFilename);
			pKey.Close();
		}

		public static void UnSetAutoStart()
		{
			RegistryKey pKey = Registry.CurrentUser.OpenSubKey(RUN_LOCATION, true);
			if(pKey == null)
				return;

			// With false, a missing value is ignored instead of throwing.
			pKey.DeleteValue(VALUE_NAME, false);
			pKey.Close();
		}
	}
}
