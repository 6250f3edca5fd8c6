using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace PdfSigning
{
    /// <summary>
    /// Xử lý chống debug
    /// </summary>
	internal class DebuggerDetection
	{
		// Kernel32
		internal const int ZeroValue = 0;
		internal const uint LargeBufferSize = 1024;
		internal const uint SmallBufferSize = 64;
		
		[StructLayout(LayoutKind.Sequential)]
		internal class ProcessBasicInfo
		{
			internal IntPtr Reserved1;
			internal IntPtr PebBaseAddress;
			internal IntPtr Reserved2;
			internal IntPtr Reserved3;
			internal IntPtr UniqueProcessId;
			internal IntPtr InheritedFromUniqueProcessId;
		}

		[DllImport("kernel32.dll", EntryPoint = "SetLastError", ExactSpelling = true)]
		internal static extern void SetLastError(uint errorCode);

		[DllImport("kernel32.dll", EntryPoint = "CloseHandle", ExactSpelling = true)]
		internal static extern int CloseHandle(IntPtr handle);

		[DllImport("kernel32.dll", EntryPoint = "OpenProcess", ExactSpelling = true)]
		internal static extern IntPtr OpenProcess(uint desiredAccess, int inheritHandle, uint processId);
		
		[DllImport("kernel32.dll", EntryPoint = "GetCurrentProcessId", ExactSpelling = true)]
		internal static extern uint GetCurrentProcessId();

		[DllImport("kernel32.dll", EntryPoint = "LoadLibrary", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern IntPtr LoadLibrary(string fileName);

		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
		internal static extern NtQueryInformationProcessDelegate ResolveNtQueryInformationProcess(IntPtr module, string procName);

		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
		internal static extern QueryDebugPortDelegate ResolveQueryDebugPort(IntPtr module, string procName);

		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
		internal static extern CheckRemoteDebuggerPresentDelegate ResolveCheckRemoteDebuggerPresent(IntPtr module, string procName);

		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
		internal static extern IsDebuggerPresentDelegate ResolveIsDebuggerPresent(IntPtr module, string procName);

		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
		internal static extern OutputDebugStringDelegate ResolveOutputDebugString(IntPtr module, string procName);

		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
		internal static extern EnumWindowsDelegate ResolveEnumWindows(IntPtr module, string procName);

		[DllImport("user32.dll", EntryPoint = "GetClassName", CharSet = CharSet.Auto)]
		internal static extern int GetClassName(IntPtr hWnd, System.Text.StringBuilder className, int maxCount);

		private static bool debuggerWindowFound = false;
		
		internal delegate int EnumWindowsProc (IntPtr wnd, IntPtr lParam);
		internal delegate int NtQueryInformationProcessDelegate (IntPtr ProcessHandle, int ProcessInformationClass, ProcessBasicInfo ProcessInformation, uint ProcessInformationLength, out uint ReturnLength);
		internal delegate int QueryDebugPortDelegate (IntPtr ProcessHandle, int ProcessInformationClass, out uint debugPort, uint ProcessInformationLength, out uint ReturnLength);
		internal delegate int CheckRemoteDebuggerPresentDelegate (IntPtr hProcess, ref int pbDebuggerPresent);
		internal delegate int IsDebuggerPresentDelegate();
		internal delegate void OutputDebugStringDelegate ([MarshalAs(UnmanagedType.LPStr)] string lpOutputString);
		internal delegate int EnumWindowsDelegate (EnumWindowsProc lpEnumFunc, IntPtr lParam);

		private static int EnumWindowsCallback(IntPtr hWnd, IntPtr lParam)
		{
			string[] listAllowedWindow = new string[]
			{
				"Afx:400000:8:10003:10003:105099f" // OLLYDBG
			};

			string text = DebuggerDetection.GetWindowClassName(hWnd);
			foreach (string windowClass in listAllowedWindow)
			{
				if (string.Compare(text, windowClass, false) == 0)
				{
					debuggerWindowFound = true;

					break;
				}
			}

			return 1;
		}


		/// <summary>
		/// Function lấy tên class của cửa sổ
		/// </summary>
		internal static string GetWindowClassName(IntPtr hWnd)
		{
			System.Text.StringBuilder text = new System.Text.StringBuilder(256);
			int result = DebuggerDetection.GetClassName(hWnd, text, text.Capacity);

			return text.ToString();
		}

		/// <summary>
		/// Function chống debug chương trình
		/// Nếu có phát hiện debug thì tắt chương trình
		/// </summary>
		internal static void ThrowIfDebuggerAttached()
		{
			if (DebuggerDetection.IsDebuggerAttached())
			{
				string doTheJobMsg = "Task Manager stopped working"; // Moi OllyDBG
				throw new Exception(string.Format("{0}.", doTheJobMsg));
			}
		}

		/// <summary>
		/// Function chống debug trả về true nếu phát hiện có debug chương trình
		/// </summary>
		internal static bool IsDebuggerAttached()
		{
			try
			{
				if (Debugger.IsAttached)
				{
					return true;
				}
				IntPtr iNtDllModuleBaseAddress = DebuggerDetection.LoadLibrary("ntdll.dll");
				DebuggerDetection.IsDebuggerPresentDelegate decmd = DebuggerDetection.ResolveIsDebuggerPresent(iNtDllModuleBaseAddress, "DbgUiRemoteBreakin");
				if (decmd != null)
				{
					int succ = decmd();
					if (succ != 0)
					{
						return true;
					}
				}
				uint processId = DebuggerDetection.GetCurrentProcessId();
				IntPtr intPtr = DebuggerDetection.OpenProcess(DebuggerDetection.LargeBufferSize, DebuggerDetection.ZeroValue, processId);
				if (intPtr != IntPtr.Zero)
				{
					try
					{
						DebuggerDetection.CheckRemoteDebuggerPresentDelegate checkRemoteDebuggerPresent = DebuggerDetection.ResolveCheckRemoteDebuggerPresent(iNtDllModuleBaseAddress, "CheckRemoteDebuggerPresent");
						if (checkRemoteDebuggerPresent != null)
						{
							int debuggerPresent = 0;
							int succ = checkRemoteDebuggerPresent(intPtr, ref debuggerPresent);
							if (debuggerPresent != 0 && succ != 0)
							{
								return true;
							}
						}
					}
					finally
					{
						DebuggerDetection.CloseHandle(intPtr);
					}
				}

				bool isDebug = false;
				
				try
				{
					IntPtr ptr4 = new IntPtr(1);

					int success = CloseHandle(ptr4);
				}
				catch
				{
					isDebug = true;
				}

				if (isDebug)
				{
					return true;
				}

				try
				{
					IntPtr hand = DebuggerDetection.LoadLibrary("user32.dll");
					DebuggerDetection.EnumWindowsDelegate enumWindows = DebuggerDetection.ResolveEnumWindows(hand, "EnumWindows");
					if (enumWindows != null)
					{
						debuggerWindowFound = false;
						int enumSucceed = enumWindows(new EnumWindowsProc(DebuggerDetection.EnumWindowsCallback), IntPtr.Zero);
						if (debuggerWindowFound)
						{
							return true;
						}
					}
				}
				catch
				{
				}
			}
			catch
			{
			}

			return false;
		}
	} // class DebuggerDetection
} // namespace PdfSigning
