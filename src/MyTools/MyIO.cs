/*
 * Static disk and file helpers. Disk free space comes either from a WMI query on one logical disk
 * (getDiskSize, wrapped by FreeSpace) or directly from the Win32 GetDiskFreeSpaceEx call
 * (FreeSpace2). The file read and write helpers catch any exception and report it as false, a null
 * out buffer or zero. ReadXML fills its text buffer through the Load overload that takes an
 * encoding.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Management;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace MyTools
{
	public class MyIO
	{
		[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		static extern bool GetDiskFreeSpaceEx(string directoryName, out long freeBytesAvailable, out long totalNumberOfBytes, out long totalNumberOfFreeBytes);

		/// <summary>
		/// Fills the three outputs in bytes from the WMI Win32_LogicalDisk object for a single
		/// drive letter such as "C". If that drive's root folder does not exist, the ref values are
		/// left as the caller passed them. Used space is size minus free, so Size 500 and FreeSpace
		/// 200 give 300.
		/// </summary>
		public static void getDiskSize(string drive, ref ulong o_size, ref ulong o_used, ref ulong o_avail)
		{
			if (Directory.Exists(drive+":\\"))
			{
				ManagementObject disk = new ManagementObject("Win32_LogicalDisk.DeviceID=\""+drive+":\"");
				ulong free = (ulong)disk.Properties["FreeSpace"].Value;
				ulong size = (ulong)disk.Properties["Size"].Value;
		                
				o_size = size;
				o_used = size-free;
				o_avail = free;
			}
		}
		/// <summary>
		/// Only the first character is used as the drive letter. When the second character is not a
		/// colon, the drive of the application's startup folder is used instead. The outputs start
		/// at zero, so a drive that getDiskSize skips returns 0.
		/// </summary>
		public static ulong FreeSpace(string laufwerk)
		{
			if (laufwerk[1]!=':')
			{
				laufwerk = Application.StartupPath;
			}
			string drive = laufwerk.Substring(0,1);
			ulong size=0,used=0,avail=0;
			MyTools.MyIO.getDiskSize(drive,ref size,ref used,ref avail);
			return avail;
		}

		/// <summary>
		/// Returns the first output of GetDiskFreeSpaceEx, the bytes available to the calling user.
		/// Under disk quotas this can be smaller than the disk's total free bytes.
		/// </summary>
		public static ulong FreeSpace2(string laufwerk)
		{
			long rvalue=0;
			long lpTotalNumberOfBytes,lpTotalNumberOfFreeBytes;

			GetDiskFreeSpaceEx(laufwerk, out rvalue, out lpTotalNumberOfBytes, out lpTotalNumberOfFreeBytes);
			
			return (ulong)rvalue;
		}



		/// <summary>
		/// liefert Dateigröße der Datei
		/// </summary>
		public static ulong GetFileSize(string name)
		{
			// A missing file and any failure reading its length both give 0, the same result as an
			// empty file.
			if (Vorhanden(name))
			{
				try
				{
					FileInfo fileInfo = new FileInfo(name);
					return (ulong)fileInfo.Length;
				}
				catch
				{
				}
			}
			return 0;
		}

		/// <summary>
		/// sind jetzt nur zum Redirekten von 1.5 to 2.0 da
		/// </summary>
		public static bool Vorhanden(string name)
		{
			return(File.Exists(name));
		}

		/// <summary>
		/// Speicher Strings in eine Datei mit Rückgabewert
		/// </summary>
		public static bool Append(string filename, string buffer)
		{
			// FileMode.Append creates the file when it is missing. Each call adds the buffer plus
			// a line break in the system default encoding.
			try
			{
				FileStream fs = new FileStream(filename, FileMode.Append, FileAccess.Write);
				StreamWriter sw = new StreamWriter(fs,Encoding.Default);
				sw.WriteLine(buffer);
				sw.Close();
			}
			catch
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Speicher Strings in eine Datei mit Rückgabewert
		/// </summary>
		public static bool Save(string filename, string buffer)
		{
			try
			{
				// Replaces any existing file. File.CreateText writes UTF-8, while Append writes in
				// Encoding.Default.
				if (File.Exists(filename))
				{
					File.Delete(filename);
				}
				StreamWriter sw = File.CreateText(filename);
				sw.Write(buffer);
				sw.Close();
			}
			catch
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Speicher Bytes in eine Datei mit Rückgabewert
		/// </summary>
		public static bool Save(string filename, byte[] buffer)
		{
			try
			{
				if (File.Exists(filename))
				{
					File.Delete(filename);
				}
				File.WriteAllBytes(filename,buffer);
			}
			catch
			{
				return false;
			}

			return true;
		}
		/// <summary>
		/// Lade eine Datei
		/// </summary>
		public static bool Load(string filename, out byte[] buffer)
		{
			try
			{
				buffer = File.ReadAllBytes(filename);
			}
			catch
			{
				buffer = null;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Lade eine Datei
		/// </summary>
		public static bool Load(string filename,out string buffer, Encoding enc)
		{
			try
			{
				FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
				StreamReader sr = new StreamReader(fs,enc);
				buffer = sr.ReadToEnd();
				sr.Close();
			}
			catch
			{
				buffer = null;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Lade eine Datei
		/// </summary>
		public static bool Load(string filename,out string buffer)
		{
			try
			{
				// Without an explicit encoding, StreamReader detects a byte order mark and
				// otherwise reads UTF-8.
				StreamReader sr = new StreamReader(filename);
				buffer = sr.ReadToEnd();
				sr.Close();
			}
			catch
			{
				buffer=null;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Reads the file line by line in the default encoding, with line terminators removed. On
		/// any failure, buffer is null and the result is false.
		/// </summary>
		public static bool LoadZeilenWeise(string filename,out string[] buffer)
		{
			try
			{
				FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
				List<string> zeilen = new List<string>();
				StreamReader sr = new StreamReader(fs,Encoding.Default);
				while (true)
				{
					string l=sr.ReadLine();
					if (l==null)
						break;
						
					zeilen.Add(l);
				}
				sr.Close();
				buffer = zeilen.ToArray();

			}
			catch (Exception)
			{
				buffer=null;
				return false;
			}

			return true;

		}
	}
}
