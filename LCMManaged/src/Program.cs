/*
 * Starts a single-instance connection manager, shows its main window and shuts down the services
 * it used, and offers layout and string helpers that its forms call. Main takes a named mutex
 * first, then reads the registry flags for the maximize and minimize buttons and the stored font,
 * size and position settings, registers with the Bluetooth stack if needed, loads the language
 * resources and runs MainWindowForm. Its finally block stops pinging, cleans up the status
 * managers, deregisters Bluetooth, closes logging and releases the mutex. The g_ fields hold -1
 * (UNDEFINED) until StateClass fills them, and the sizing helpers fall back to the screen's
 * working area while they stay unset.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Resources;
using System.Windows.Forms;

using System.Runtime.InteropServices;
using Taldavia;
using Microsoft.Win32;
using Taldavia.Bluetooth;
using LCMManaged.Bluetooth;
using System.Reflection;
using System.Globalization;

namespace LCMManaged
{
    static class Program
    {
        /// <summary>
        /// Filled once in Main through ref parameters before the form is created; a getter that
        /// does not write leaves -1, which every reader treats as "not configured".
        /// </summary>
        private static int g_FontHeight = -1;
        private static int g_ScreenHeight = -1;
        private static int g_ScreenWidth = -1;
        private static int g_WindowPosX = -1;
        private static int g_WindowPosY = -1;
        public static RegistryKey regKeyLCM = null;
        /// <summary>
        /// Raw registry values, or null when the key or value is absent; ShowMaxButton and
        /// ShowMinButton compare their string form with "1".
        /// </summary>
        public static object maxVal = null;
        public static object minVal = null;
        private const int UNDEFINED = -1;
        /// <summary>
        /// Caps used only on non-Mobile devices, so a large CE screen still gets a 240x320 or
        /// 320x240 window.
        /// </summary>
        public const int MIN_SCREEN_HEIGHT_PORTRAIT = 320;
        public const int MIN_SCREEN_WIDTH_PORTRAIT = 240;
        public const int MIN_SCREEN_HEIGHT_LANDSCAPE = 240;
        public const int MIN_SCREEN_WIDTH_LANDSCAPE = 320;
        public const int NATIVE_ERROR_ALREADY_EXISTS = 183;

        public static bool g_formLoaded = false;
        /// <summary>
        /// Handle from IsInstanceRunning, kept for the life of the process and released in Main's
        /// finally block.
        /// </summary>
        static IntPtr hMutex = IntPtr.Zero;
        public static ResourceManager resourceManager;  // Language Resource Manager
        public static System.Globalization.CultureInfo culture = null;

        /// <summary>
        /// SetLastError is required so Marshal.GetLastWin32Error can see the already-exists code
        /// from CreateMutex.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        public static extern IntPtr CreateMutex(IntPtr lpMutexAttributes, bool InitialOwner, string MutexName);
        [DllImport("coredll.dll", SetLastError = true)]
        public static extern bool ReleaseMutex(IntPtr hMutex);
        #region Main
        static void Main()
        {
            // Returns before the try block, so a second instance touches neither logging nor the
            // registry, and the finally block does not run for it.
            if (IsInstanceRunning())
            {
                // Find previous instance window and bring it to the foreground
                int handle = InteropMessage.FindWindow(null, "Taldavia Connection Manager");
                if (handle > 0)
                    InteropMessage.SetForegroundWindow(handle);
                return;
            }

            // OpenSubKey yields null for a missing key, which leaves both button flags null and so
            // hidden.
            regKeyLCM = Registry.LocalMachine.OpenSubKey(Properties.Resources.SOFTWARE_TALDAVIA_LCM);

            // Logging starts here and is shut down last in finally, after all cleanup messages are
            // written.
            TorvoDorClass.IBInitialize(TorvoDorClass.IBComponentID.LRDGW);
            TorvoDorClass.IBlogdata("Program begin...\r\n", TorvoDorClass.Trace_Level.Information);
            // Only the five exception types below are logged; any other type leaves Main unlogged,
            // though finally still runs.
            try
            {
                if (regKeyLCM != null)
                {
                    maxVal = regKeyLCM.GetValue("enableMaximizeBtn");
                    minVal = regKeyLCM.GetValue("enableMinimizeBtn");
                    regKeyLCM.Close();
                }

                // These must run before Application.Run, because the form reads the fields through
                // SetWindowSize, SetWindowLocation and ChangeFontHeight.
                StateClass.Instance.GetFontHeight(ref g_FontHeight);
                StateClass.Instance.GetScreenHeight(ref g_ScreenHeight);
                StateClass.Instance.GetScreenWidth(ref g_ScreenWidth);
                StateClass.Instance.GetScreenX(ref g_WindowPosX);
                StateClass.Instance.GetScreenY(ref g_WindowPosY);

                // Registration happens only when the Bluetooth UI is enabled and the stack reports
                // success; finally repeats the same checks before deregistering.
                if (StateClass.Instance.BluetoothUIEnabled)
                {
                    if(SDKBT.LRD_BT_IsBluetoothEnabled() == SDKBT.LRDBTERR.SUCCESS)
                        SDKBT.LRD_BT_RegisterWithStack();
                }
                // Runs before the form is built so that GetString has a resource manager when the
                // form asks for text.
                LoadLanguage();
                Application.Run(new MainWindowForm());
                TorvoDorClass.IBlogdata("Application.Run returned... \r\n", TorvoDorClass.Trace_Level.Information);
            }
            catch(ArgumentOutOfRangeException e)
            {
                ReportException("ArgumentOutOfRangeException", e);
            }
            catch(NullReferenceException e) 
            {
                ReportException("NullReferenceException", e);
            }
            catch(IndexOutOfRangeException e)
            {
                ReportException("IndexOutOfRangeException",e);
            }
            catch(ObjectDisposedException e)
            {
                ReportException("ObjectDisposedException", e);
            }
            catch (ApplicationException e)
            {
                ReportException("ApplicationException", e);
            }
            finally
            {
                // Runs on normal exit and after caught exceptions; pinging is stopped before the
                // status manager cleanup.
                if (WifiPingManager.Instance.IsPinging())
                {
                    WifiPingManager.Instance.PingStop();
                }
                WifiStatusManager.Instance.CleanUp();
                if (StateClass.Instance.BluetoothUIEnabled)
                {
                    BluetoothStatusManager.Instance.CleanUp();
                    if (SDKBT.LRD_BT_IsBluetoothEnabled() == SDKBT.LRDBTERR.SUCCESS)
                        SDKBT.LRD_BT_DeregisterWithStack();
                }
                TorvoDorClass.IBlogdata("Program exiting \r\n", TorvoDorClass.Trace_Level.Information);
                TorvoDorClass.IBDeinitialize();
                ReleaseMutex(hMutex);
            }
        }
        #endregion
        #region IsInstanceRunning
        /// <summary>
        /// CreateMutex asks for initial ownership of "lcmdn"; when the name already exists it
        /// returns the existing handle with error 183, and the method releases it and returns true.
        /// A zero handle is treated as "not running", so the application starts anyway.
        /// </summary>
        public static bool IsInstanceRunning()
        {
            bool bAlreadyExists = false;
            hMutex = CreateMutex(IntPtr.Zero, true, "lcmdn");
            if ((hMutex != IntPtr.Zero) && (Marshal.GetLastWin32Error() == NATIVE_ERROR_ALREADY_EXISTS))
            {
                bAlreadyExists = true;
                ReleaseMutex(hMutex);
            }
            return bAlreadyExists;
        }
        #endregion
        #region ChangeFontHeight
        /// <summary>
        /// Works depth first: grandchildren are resized before their parent child, and the control
        /// passed in is itself left unchanged. g_FontHeight becomes the new em size, and a control
        /// that rejects its font is skipped without stopping the loop.
        /// </summary>
        public static void ChangeFontHeight(Control control)
        {
            if (g_FontHeight != UNDEFINED)
            {
                foreach (Control child in control.Controls)
                {
                    if (child.Controls.Count > 0)
                        ChangeFontHeight(child);
                    try
                    {
                        child.Font = new Font(child.Font.Name, g_FontHeight, child.Font.Style);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        #endregion
        #region GetWorkingAreaHeight
        /// <summary>
        /// On Mobile the menu bar height is taken off the working area; on CE the height is capped,
        /// e.g. a 480x272 landscape area gives min(272, 240) = 240.
        /// </summary>
        public static int GetWorkingAreaHeight()
        {
            int height;

            // Windows Mobile
            if (Program.IsWindowsMobile())
            {
                height = Screen.PrimaryScreen.WorkingArea.Height - SystemInformation.MenuHeight;
            }
                // Windows CE
            else
            {
                if (IsPortrait())
                {
                    height = Math.Min(Screen.PrimaryScreen.WorkingArea.Height, MIN_SCREEN_HEIGHT_PORTRAIT);
                }
                else
                {
                    height = Math.Min(Screen.PrimaryScreen.WorkingArea.Height, MIN_SCREEN_HEIGHT_LANDSCAPE);
                }
            }

            return height;
        }
        #endregion
        #region GetWorkingAreaWidth
        /// <summary>
        /// For example, a 480x640 portrait CE area gives min(480, 240) = 240, while Mobile keeps
        /// the full working-area width.
        /// </summary>
        public static int GetWorkingAreaWidth()
        {
            int width;

            // Windows Mobile
            if (Program.IsWindowsMobile())
            {
                width = Screen.PrimaryScreen.WorkingArea.Width;
            }
                // Windows CE
            else
            {
                if (IsPortrait())
                {
                    width = Math.Min(Screen.PrimaryScreen.WorkingArea.Width, MIN_SCREEN_WIDTH_PORTRAIT);
                }
                else
                {
                    width = Math.Min(Screen.PrimaryScreen.WorkingArea.Width, MIN_SCREEN_WIDTH_LANDSCAPE);
                }
            }

            return width;
        }
        #endregion
        #region isPortrait
        /// <summary>
        /// A square working area counts as landscape, since only a strictly smaller width means
        /// portrait.
        /// </summary>
        public static bool IsPortrait()
        {
            Rectangle wa = Screen.PrimaryScreen.WorkingArea;
            if (wa.Width < Screen.PrimaryScreen.WorkingArea.Height)
                return true;
            else
                return false;
        }
        #endregion
        #region SetWindowSize
        public static void SetWindowSize(Form form)
        {
                int width;
                int height;

                // A stored value of 0 also counts as unset here, and height and width fall back to
                // the working area independently of each other.
                if (g_ScreenHeight != UNDEFINED && g_ScreenHeight != 0)
                {
                    height = g_ScreenHeight;
                }
                else
                {
                    height = GetWorkingAreaHeight();
                }

                if (g_ScreenWidth != UNDEFINED && g_ScreenWidth != 0)
                {
                    width = g_ScreenWidth;
                }
                else
                {
                    width = GetWorkingAreaWidth();
                }

            form.Size = new System.Drawing.Size(width, height);
        }
        #endregion
        public static void SetWindowLocation( Form form )
        {
            int x;
            int y;
            x = form.Location.X;
            y = form.Location.Y;
            // Unlike the size, 0 is a valid stored coordinate; each axis keeps the form's current
            // position while its setting is -1.
            if (g_WindowPosX != UNDEFINED)
            {
                x = g_WindowPosX;
            }
            if( g_WindowPosY != UNDEFINED )
            {
                 y = g_WindowPosY;
            }
            form.Location = new System.Drawing.Point(x, y);
        }

        #region ReportException
        /// <summary>
        /// Writes the name, message and stack trace as separate Information-level entries, so one
        /// failure produces five log lines.
        /// </summary>
        public static void ReportException(string ExceptionName, Exception e)
        {
            TorvoDorClass.IBlogdata(ExceptionName + " Occurred\r\n", TorvoDorClass.Trace_Level.Information);
            TorvoDorClass.IBlogdata("Exception Details:\r\n", TorvoDorClass.Trace_Level.Information);
            TorvoDorClass.IBlogdata(e.Message, TorvoDorClass.Trace_Level.Information);
            TorvoDorClass.IBlogdata("Stack Trace:\r\n", TorvoDorClass.Trace_Level.Information);
            TorvoDorClass.IBlogdata(e.StackTrace, TorvoDorClass.Trace_Level.Information);
        }

  
        #endregion
        #region ShowMaxButton
        public static bool ShowMaxButton()
        {
            if (null != maxVal)
            {
                // A DWORD of 1 or the string "1" both turn into "1"; any other value, or a missing
                // value, hides the button.
                if (maxVal.ToString() == "1")
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
        #region ShowMinButton
        public static bool ShowMinButton()
        {
            if (null != minVal)
            {
                if (minVal.ToString() == "1")
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
        #region isWindowsMobile
        public static bool IsWindowsMobile()
        {
            // Only major version 5 with a minor above 0 counts, e.g. 5.2 gives true while 5.0 and
            // 6.x give false.
            if (System.Environment.OSVersion.Version.Major == 5 && System.Environment.OSVersion.Version.Minor > 0)
                return true;
            else
                return false;
        }
        #endregion

        #region LoadLanguage
        private static void LoadLanguage()
        {
            try
            {             
                // The resource assembly is loaded from a relative path; if loading or
                // GetLanguageCulture throws, the built-in resources and their Culture are used
                // instead.
                resourceManager = new ResourceManager("LrdLang.Language", Assembly.LoadFrom(@"LrdLang.dll"));

                GetLanguageCulture();
            }
            catch (Exception)
            {
                resourceManager = global::LCMManaged.Properties.Resources.ResourceManager;
                culture = global::LCMManaged.Properties.Resources.Culture;
            }
        }
        #endregion
        #region GetLanguageCulture
        private static void GetLanguageCulture()
        {
            CultureInfo systemCulture = CultureInfo.CurrentUICulture;

            // An LCID with no case leaves culture as it was, null by default, and a
            // ResourceManager given a null culture uses the current UI culture; e.g. 3084 maps to
            // "fr".
            switch (systemCulture.LCID)
            {
                case 4:     // ZH_CHS
                case 2052:  // ZH_CN
                    culture = CultureInfo.CreateSpecificCulture("zh-CN");
                    break;
                case 2060:  // FR_BE
                case 3084:  // FR_CA
                case 4108:  // FR_CH
                case 5132:  // FR_LU
                case 6156:  // FR_MC
                case 1036:  // FR
                    culture = CultureInfo.CreateSpecificCulture("fr");
                    break;
                case 1033:  // EN_US
                    culture = CultureInfo.CreateSpecificCulture("en");
                    break;
                case 1041:  // JA
                    culture = CultureInfo.CreateSpecificCulture("ja");
                    break;
                case 1042:  // KO
                    culture = CultureInfo.CreateSpecificCulture("ko");
                    break;
                default:
                    break;
            }
        }
        #endregion
        #region GetString
        public static string GetString(string name)
        {
            try
            {
                // A missing name gives null rather than an exception; the fallback runs only when
                // the lookup throws, such as when resourceManager is still null.
                return resourceManager.GetString(name, culture);
            }
            catch (Exception)
            {
                return global::LCMManaged.Properties.Resources.ResourceManager.GetString(name, null);
            }
        }
        #endregion
    }  

}
