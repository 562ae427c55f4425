/*
 * Registers a COM type library shipped beside the executable, and offers helpers that find or end
 * running processes by name. UpdateCompany builds the library path and stores the log path in a
 * static field. It then calls RegisterTypelib, which loads the library through the logging
 * LoadTypeLib wrapper, registers it, and releases the loaded pointer. UnRegisterTypeLib reads the
 * library's own attributes and unregisters it by GUID, version, locale and system kind. Every
 * failure in these methods is caught and logged at ERROR level, and none of them returns a status.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Utilities
{
    public class CompanyFileUpdater
    {
        /// <summary>
        /// UpdateCompany sets this before RegisterTypelib runs. Because it is static, a later call
        /// replaces it for every caller.
        /// </summary>
        private static string logFileToUse;

        /// <summary>
        /// These are native oleaut32 entry points that return an HRESULT, where zero means success.
        /// SetLastError lets the code read the thread's Win32 error through
        /// Marshal.GetLastWin32Error right after each call.
        /// </summary>
        [DllImport("oleaut32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int LoadTypeLib(string filename, ref IntPtr pTypeLib);

        [DllImport("oleaut32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int RegisterTypeLib(IntPtr pTypeLib, string fullpath, string helpdir);

        /// <summary>
        /// The library to remove is identified by GUID, major and minor version, locale ID and
        /// system kind, which are the fields read from TYPELIBATTR further down.
        /// </summary>
        [DllImport("oleaut32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int UnRegisterTypeLib(ref Guid libID, short wVerMajor,
               short wVerMinor, int lCID, System.Runtime.InteropServices.ComTypes.SYSKIND tSysKind);

        //---------------------------------------------------------------------
        //REGISTER THIS TYPE LIBRARY WITH THE SYSTEM
        //---------------------------------------------------------------------
        private static void RegisterTypelib(string path)
        {
            // This starts as a null pointer. If loading does not fill it, it stays zero and the
            // finally block skips the release.
            IntPtr TypeLib = new IntPtr(0);
            int lastWin32Error = 0;
            //LOAD THE TYPELIB
            LoadTypeLib(path, ref TypeLib, logFileToUse);
            //REGISTER THIS TYPELIB
            try
            {
                // Success is judged by the Win32 error captured immediately after this call; the
                // returned HRESULT is not kept.
                RegisterTypeLib(TypeLib, path, null);
                lastWin32Error = Marshal.GetLastWin32Error();
                if (lastWin32Error != 0)
                {
                    // This is thrown only to reach the catch below, which logs the message, so the
                    // caller sees no exception.
                    throw new Exception("Error registering FenriVex Desktop type library");
                }
            }
            catch (Exception registerException)
            {
                Logger.LoggerInstance.LogMessage("Exception:" + registerException.Message, Logger.MsgType.ERROR);
            }
            finally
            {
                // The reference produced by the load is released whether or not registration
                // succeeded.
                if (TypeLib != System.IntPtr.Zero)
                {
                    Marshal.Release(TypeLib);
                }
            }
        }

        /// <summary>
        /// Treats a nonzero HRESULT or a nonzero last Win32 error as failure. On failure it logs
        /// and returns normally, leaving Typelib as the native call left it.
        /// </summary>
        private static void LoadTypeLib(string path, ref IntPtr Typelib, string inLogFileToUse)
        {
            int lastWin32Error;
            try
            {
                int iRetVal = LoadTypeLib(path, ref Typelib);
                // This must be read before any other call, because a later call can overwrite the
                // thread's last error.
                lastWin32Error = Marshal.GetLastWin32Error();
                //EXAMINE THE RESULT CODE
                if ((lastWin32Error != 0) || (iRetVal != 0))
                {
                    throw new Exception("Error loading FenriVex Desktop type library");
                }
            }
            catch (Exception exception)
            {
                Logger.LoggerInstance.LogMessage("Exception:" + exception.Message, Logger.MsgType.ERROR);
            }
        }

        /// <summary>
        /// Unregisters the QBwoa.tlb
        /// </summary>
        /// <param name="path">Path of Qbwoa.tlb file</param>
        //--------------------------------------------------------------------
        //Unregister the type library
        //--------------------------------------------------------------------
        private static void UnRegisterTypeLib(string path)
        {
            // This uses the native two-argument overload directly instead of the logging wrapper
            // above.
            IntPtr TypeLib = new IntPtr(0);
            int lastWin32Error = 0;
            //LOAD THE TYPELIB
            LoadTypeLib(path, ref TypeLib);
            System.Runtime.InteropServices.ComTypes.ITypeLib iTypeLib = null;
            try
            {
                //GET THE ITYPELIB FOR THIS BLOB
                iTypeLib = (System.Runtime.InteropServices.ComTypes.ITypeLib)Marshal.GetTypedObjectForIUnknown(TypeLib, typeof(System.Runtime.InteropServices.ComTypes.ITypeLib));

                //CHECK IT
                lastWin32Error = Marshal.GetLastWin32Error();
                // A nonzero error here stops the method before any attribute is read.
                if (lastWin32Error != 0)
                {
                    throw new Exception("Error unregistering FenriVex Desktop type library");
                }
                else
                {
                    // GetLibAttr returns a pointer to a TYPELIBATTR owned by the type library.
                    // PtrToStructure copies it into a managed struct, so its fields stay usable
                    // after ReleaseTLibAttr.
                    IntPtr pLibAttr = new System.IntPtr(0);
                    iTypeLib.GetLibAttr(out pLibAttr);
                    System.Runtime.InteropServices.ComTypes.TYPELIBATTR libAttr = (System.Runtime.InteropServices.ComTypes.TYPELIBATTR)System.Runtime.InteropServices.Marshal.PtrToStructure(pLibAttr, typeof(System.Runtime.InteropServices.ComTypes.TYPELIBATTR));

                    // The library is unregistered using the identity recorded inside the library
                    // itself, so the path serves only to find that identity.
                    UnRegisterTypeLib(ref libAttr.guid, libAttr.wMajorVerNum, libAttr.wMinorVerNum, libAttr.lcid, libAttr.syskind);

                    // The last error is captured before ReleaseTLibAttr, since that call could
                    // change it. The attribute block is released on both outcomes of the check
                    // that follows.
                    lastWin32Error = Marshal.GetLastWin32Error();
                    iTypeLib.ReleaseTLibAttr(pLibAttr);
                    if (lastWin32Error != 0)
                    {
                        throw new Exception("Error unregistering FenriVex Desktop type library");
                    }
                }
            }
            catch (Exception registerException)
            {
                Logger.LoggerInstance.LogMessage("Exception:" + registerException.Message, Logger.MsgType.ERROR);
            }
            finally
            {
                //CLEAN UP...
                if (iTypeLib != null)
                {
                    // Drops the runtime wrapper's reference to the loaded library.
                    Marshal.ReleaseComObject(iTypeLib);
                }
            }
        }

        /// <summary>
        /// Of the parameters, only the log path is read. The library path is the executable's
        /// folder plus TypeLib\qbwoa22.tlb, so an executable in C:\App gives
        /// C:\App\TypeLib\qbwoa22.tlb.
        /// </summary>
        public static void UpdateCompany(string qbExePath, string qbCompanyFile, string inLogFileToUse)
        {
            //Registers the FenriVex Desktop type library
            StringBuilder QBTLBpath = new StringBuilder(Path.GetDirectoryName(Application.ExecutablePath));
            QBTLBpath.Append(@"\TypeLib\qbwoa22.tlb");
            // This is assigned before RegisterTypelib, so the wrapper receives the current log
            // path.
            logFileToUse = inLogFileToUse;
            RegisterTypelib(QBTLBpath.ToString());
        }

        /// <summary>
        /// Goes through the three names in array order and kills each matching process. In
        /// interactive mode it returns false at the first process that has a main window title,
        /// leaving that process and any not yet visited running. Otherwise it returns true, even
        /// when a kill threw and the error was only logged.
        /// </summary>
        private static bool KillRunningQBProcs(bool interactive)
        {
            string[] QBprocNames = { "qbw32", "qbdbmgr", "qbdbmgrn" };

            foreach (string QBprocName in QBprocNames)
            {
                Process[] Qbprocs = Process.GetProcessesByName(QBprocName);
                foreach (Process kill in Qbprocs)
                {
                    try
                    {
                        if (interactive)
                            if (kill.MainWindowTitle.Length > 0)
                                return false;
                        kill.Kill();
                        // The wait is capped at 1000 ms, and the kill is logged on the next line
                        // whether or not the process has exited by then.
                        kill.WaitForExit(1000);
                        Logger.LoggerInstance.LogMessage("Killed QB Procs: " + kill.ProcessName);
                    }
                    catch (Exception ex)
                    {
                        Logger.LoggerInstance.LogMessage("Exception:" + ex.Message);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// This function used for close the QBW.exe if QB is running
        /// </summary>
        /// <param name="interactive">True, if QBW is running; false if not.</param>
        /// <returns>True if kill QBW Process, false if not.</returns>
        private static bool KillRunningQB(bool interactive)
        {
            // This outer catch swallows a failure of the process lookup itself, so the method
            // still returns true.
            try
            {
                Process[] QBproc = Process.GetProcessesByName("qbw32");
                foreach (Process kill in QBproc)
                {
                    try
                    {
                        if (interactive)
                        {
                            //if there's a window, don't use it
                            if (kill.MainWindowTitle.Length > 0)
                            {
                                return false;
                            }
                        }
                        kill.Kill();
                        kill.WaitForExit(1000);
                        Logger.LoggerInstance.LogMessage("Killed QB Procs: " + kill.ProcessName);
                    }
                    catch (Exception ex)
                    {
                        Logger.LoggerInstance.LogMessage("Exception:" + ex.Message);
                    }
                }
            }
            catch (Exception e)
            {
            }
            return true;
        }

        /// <summary>
        /// Returns true as soon as one qbw32 process has a nonempty main window title. Processes
        /// with no window, or whose title read throws, do not count, so an instance running only in
        /// the background gives false.
        /// </summary>
        public static bool QBIsRunning()
        {
            try
            {
                Process[] QBproc = Process.GetProcessesByName("qbw32");
                foreach (Process kill in QBproc)
                {
                    try
                    {
                        //if there's a window, don't use it
                        if (kill.MainWindowTitle.Length > 0)
                        {
                            return true;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.LoggerInstance.LogMessage("Exception:" + ex.Message);
                    }
                }
            }
            catch (Exception e)
            {
            }
            return false;
        }

        /// <summary>
        /// Passing false kills every qbw32 process regardless of its window, and the boolean result
        /// is discarded.
        /// </summary>
        public static void CloseRunningQBProcess()
        {
            try
            {
                //KILL only QBw32.exe 
                KillRunningQB(false);
            }
            catch (Exception ex)
            { }
        }
    }
}
