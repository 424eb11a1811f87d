/*
 * Wraps the logging functions exported by the native LogDll.dll so C# code can call them directly.
 * The t, v, d, i, w and e methods forward a message to the native function for that level, and
 * their Exception overloads append the exception text first. Level, file size and file path
 * settings are passed straight to the native side. The path accessors convert between .NET strings
 * and ANSI strings and swallow any exception, so a failing or absent DLL never surfaces from them.
 */
using System;
using System.Runtime.InteropServices;

namespace LogDebug
{
    /// <summary>
    /// Each level is a single bit, so levels combine with |. For example, W | E = 16 + 32 = 48, and
    /// EnablAll = 63.
    /// </summary>
    public enum LogLevel:int
    {
        T = 1<<0,
        V = 1<<1,
        D = 1<<2,
        I = 1<<3,
        W = 1<<4,
        E = 1<<5,
        EnablAll = T | V | D | I | W | E,
        DisableAll = 0 
    };
    public class Log
    {
        //t
        [DllImport("LogDll.dll")]
        private static extern void LogT(string s);
    
        //v
        [DllImport("LogDll.dll")]
        private static extern void LogV(string s);
        //d
        [DllImport("LogDll.dll")]
        private static extern void LogD(string s);
        //i
        [DllImport("LogDll.dll")]
        private static extern void LogI(string s);
        //w
        [DllImport("LogDll.dll")]
        private static extern void LogW(string s);
        //e
        [DllImport("LogDll.dll")]
        private static extern void LogE(string s);

        [DllImport("LogDll.dll")]
        public static extern void SetLogLevel(int level);

        [DllImport("LogDll.dll")]
        public static extern int GetLogLevel();
        
        /// <summary>
        /// LPStr marshals the path as a null-terminated ANSI string, and a null reference arrives
        /// as a null pointer.
        /// </summary>
        [DllImport("LogDll.dll")]
        private static extern void SetLogFilePath([MarshalAs(UnmanagedType.LPStr)]string sPath);

        /// <summary>
        /// Returns a pointer to native memory rather than a string. GetLogPath turns it into a .NET
        /// string.
        /// </summary>
        [DllImport("LogDll.dll")]
        private static extern IntPtr GetLogFilePath();               

        [DllImport("LogDll.dll")]
        public static extern void SetMaxTotalFileSize(int iMaxSize);

        [DllImport("LogDll.dll")]
        public static extern int GetMaxTotalFileSize();
               
        [DllImport("LogDll.dll")]
        public static extern void SetMaxFileSize(int iMaxSize);

         [DllImport("LogDll.dll")]
        public static extern int GetMaxFileSize();
        public static void t(string log)
        {
            Log.LogT(log);
        }
        public static void v(string log)
        {
            Log.LogV(log);
        }
        public static void d(string log)
        {
            Log.LogD(log); 
        }
        public static void i(string log)
        {
            Log.LogI(log); 
        }
        public static void w(string log)
        {
            Log.LogW(log);  
        }
        public static void e(string log)
        {
            Log.LogE(log); 
        }
        public static void t(string log,Exception ex)
        {
            // ex must not be null, or ex.ToString() throws before anything is logged. The same
            // holds for every overload below.
            Log.LogT(log + ", Exception: " + ex.ToString());
        }
        public static void v(string log, Exception ex)
        {
            Log.LogV(log + ", Exception: " + ex.ToString());
        }
        public static void d(string log, Exception ex)
        {
            Log.LogD(log + ", Exception: " + ex.ToString());
        }
        public static void i(string log, Exception ex)
        {
            Log.LogI(log + ", Exception: " + ex.ToString());
        }
        public static void w(string log, Exception ex)
        {
            Log.LogW(log + ", Exception: " + ex.ToString());
        }
        public static void e(string log, Exception ex)
        {
            Log.LogE(log + ", Exception: " + ex.ToString());
        }

        public static void SetLogPath(string sPath)
        {
            try
            {               
               // Null and empty both reach the native side as a null pointer, so it sees one "no
               // path" case.
               if(sPath == null || sPath == string.Empty)
               {   
                   SetLogFilePath(null);
               }
               else
               {
                   SetLogFilePath(sPath);                  
               }

            }
            catch(Exception)
            {
              
            }
        }

        public static string GetLogPath()
        {
            string sPath = string.Empty;
            try
            {
                // PtrToStringAnsi gives null for a zero pointer. That is mapped to empty, which is
                // also what a caught failure returns.
                sPath = Marshal.PtrToStringAnsi(GetLogFilePath());
                if(sPath == null)
                {
                    sPath = string.Empty;
                }
            }
            catch(Exception)
            {
            }
            
            return sPath;
        }
    }
}
