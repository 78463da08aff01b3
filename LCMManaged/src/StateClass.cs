/*
 * Holds process-wide UI state: an admin-mode flag, the OS version from the SDK, and settings read
 * from the registry under HKEY_LOCAL_MACHINE. The static instance is built at type initialization,
 * so the constructor's registry reads run then: it fills the UIBitmask-to-value-name table and
 * reads tab bitmasks to decide whether the Bluetooth UI is shown. Every read goes through
 * GetRegistryDword, which tests the key with DoesRegistryKeyExist and falls back to a default the
 * caller supplies. The driver debug level is written back through SetRegistryDword.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Taldavia;
using static Taldavia.WIFI.SDK;
using System.ComponentModel;
using Microsoft.Win32;

namespace LCMManaged
{
    public class StateClass
    {
        #region Singleton.
        /// <summary>
        /// Created when the type is initialized and returned by Instance, so the constructor's
        /// registry reads happen at that point.
        /// </summary>
        private static readonly StateClass instance = new StateClass();

        #endregion

        #region private members
        private bool AdminMode;
        public UInt32 osMajorVersion;
        public UInt32 osMinorVersion;
        private List<KeyValuePair<UIBitmask, string>> uiBitmaskList;
        /// <summary>
        /// Set only in the constructor, so BluetoothUIEnabled reflects the registry as it was when
        /// this object was built.
        /// </summary>
        private bool btEnabled;
        #endregion

        #region public methods
        public bool InAdminMode()
        {
            return AdminMode;
        }
        public void SetAdminMode(bool newMode)
        {
            AdminMode = newMode;
        }
        public StateClass()
        {
            // Reused across the three reads; a failed or missing read resets it to the default 0,
            // so an earlier tab's bits never carry into the next test.
            int bitmask = 0;

            Taldavia.WIFI.SDK.GetOSVersion(ref osMajorVersion, ref osMinorVersion);
            // Must run before GetUIBitmask below, which searches the list and would fail on a null
            // list.
            InitUIBitmaskList();
            // See if the user enabled bluetooth UI
            GetUIBitmask(UIBitmask.STATUS_TAB, ref bitmask);
            // Bit value 2 in the Status, Config or Diag mask turns the Bluetooth UI on; the tabs
            // are tried in that order and the first hit ends the search. For example, Status = 5
            // lacks bit 2, so Config is read; Config = 6 has it, so Diag is never read.
            if ((bitmask & 2) != 0)
                btEnabled = true;
            else
            {
                GetUIBitmask(UIBitmask.CONFIG_TAB, ref bitmask);
                if ((bitmask & 2) != 0)
                    btEnabled = true;
                else
                {
                    GetUIBitmask(UIBitmask.DIAG_TAB, ref bitmask);
                    if ((bitmask & 2) != 0)
                        btEnabled = true;
                }
            }

        }
        #endregion

        #region getters/setters

        //Singleton instance getter
        public static StateClass Instance
        {
            get
            {
                return instance;
            }
        }
        public bool BluetoothUIEnabled
        {
            get
            {
                return btEnabled;
            }

        }
        #endregion

        #region lcm methods
        public bool GetDriverDebug(ref int ReturnValue)
        {
            // Sets ReturnValue to 0 and returns false when the key or the DbgLevel value is
            // missing.
            return GetRegistryDword(Properties.Resources.GLOBAL_CONFIG_REG_KEY, "DbgLevel", ref ReturnValue, 0);
        }
        public bool SetDriverDebug(int Value)
        {
            return SetRegistryDword(Properties.Resources.GLOBAL_CONFIG_REG_KEY, "DbgLevel", Value);
        }
        /// <summary>
        /// Writes only when the key already exists and never creates it. It returns true only when
        /// the write succeeded; failures are also logged.
        /// </summary>
        public bool SetRegistryDword(string Key, string Value, int newValue)
        {
            // Registry.SetValue needs the full path with the hive name, while DoesRegistryKeyExist
            // takes Key relative to LocalMachine; both refer to the same key.
            string path = "HKEY_LOCAL_MACHINE\\" + Key;
            bool rtn = false;

            try
            {
                if (DoesRegistryKeyExist(Key))
                {
                    // An int passed without a value kind is stored as a DWORD.
                    Registry.SetValue(path, Value, newValue);
                    rtn = true;
                }
                else
                {
                    Taldavia.TorvoDorClass.IBlogerror("An Exception occurred attempting to Write " + path + "\\" + Value + "\r\n");
                }
            }

            catch (Exception)
            {
                Taldavia.TorvoDorClass.IBlogerror("An Exception occurred attempting to Write " + path + "\\" + Value + "\r\n");
            }

            return rtn;
        }

        // allows callers to specify a default value when the registry value does not exist
        public bool GetRegistryDword(string Key, string Value, ref int ReturnValue, int DefaultValue)
        {
            string path = "HKEY_LOCAL_MACHINE\\" + Key;

            bool rtn = false;

            try
            {

                if (DoesRegistryKeyExist(Key))
                {
                    // Returns null when the value name is absent under an existing key; that case
                    // yields the default and false, with nothing logged.
                    object objectValue = Registry.GetValue(path, Value, null);

                    if (objectValue != null)
                    {
                        // A value of another registry type fails this cast; the catch below then
                        // assigns the default and logs both the path and the exception.
                        ReturnValue = (Int32)objectValue;
                        rtn = true;
                    }
                    else
                    {
                        ReturnValue = DefaultValue;
                    }
                }
                else
                {
                    ReturnValue = DefaultValue;
                    Taldavia.TorvoDorClass.IBlogerror("The registry key does not exist: " + path + "\\" + Value + "\r\n");
                }
            }
            catch (Exception rEx)
            {
                ReturnValue = DefaultValue;
                Taldavia.TorvoDorClass.IBlogerror("An Exception occurred attempting to Read " + path + "\\" + Value + "\r\n");
                Taldavia.TorvoDorClass.IBlogerror("{0}" + rEx.ToString() + "\r\n");
            }

            return rtn;
        }
        /// <summary>
        /// Opens the key read-only just to test that it exists and closes it at once; exceptions
        /// from OpenSubKey are not caught here, but both registry helpers call it inside their try
        /// blocks.
        /// </summary>
        public bool DoesRegistryKeyExist(string Key)
        {
            // Read the registry Key.
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(Key);

            // Check if key is found.
            if (rk == null)
            {
                // Key not found.
                return false;
            }

            // Key found.
            rk.Close();
            return true;
        }
        public void GetUIBitmask(UIBitmask uiBitmask, ref int bitmask)
        {
            // First throws if uiBitmask has no entry in uiBitmaskList; a missing key or value
            // leaves 0 in bitmask.
            GetRegistryDword(Properties.Resources.SOFTWARE_TALDAVIA_LCM, uiBitmaskList.Where(m => m.Key == uiBitmask).First().Value, ref bitmask, 0);
        }

        #endregion

        #region private functions
        private void InitUIBitmaskList()
        {
            uiBitmaskList = new System.Collections.Generic.List<KeyValuePair<UIBitmask, string>>();

            uiBitmaskList.Add(new KeyValuePair<UIBitmask, string>(UIBitmask.STATUS_TAB, "Status"));
            uiBitmaskList.Add(new KeyValuePair<UIBitmask, string>(UIBitmask.STATUS_ORDER, "StatusOrder"));

            uiBitmaskList.Add(new KeyValuePair<UIBitmask, string>(UIBitmask.CONFIG_TAB, "Config"));
            uiBitmaskList.Add(new KeyValuePair<UIBitmask, string>(UIBitmask.CONFIG_ORDER, "ConfigOrder"));

            uiBitmaskList.Add(new KeyValuePair<UIBitmask, string>(UIBitmask.DIAG_TAB, "Diag"));
            uiBitmaskList.Add(new KeyValuePair<UIBitmask, string>(UIBitmask.DIAG_ORDER, "DiagOrder"));

            uiBitmaskList.Add(new KeyValuePair<UIBitmask, string>(UIBitmask.GLOBALS_TAB, "Globals"));
            uiBitmaskList.Add(new KeyValuePair<UIBitmask, string>(UIBitmask.GLOBALS_ORDER, "GlobalsOrder"));
        }
        public bool GetInstallKey(ref int installKey)
        {
            // Defaults to 1 when the install key or value is absent.
            return GetRegistryDword(Properties.Resources.INSTALL_KEY, Properties.Resources.INSTALL_VALUE, ref installKey, 1);
        }
        public bool GetScreenX(ref int screenX)
        {
            // The default is the caller's current value, so when the value is missing, screenX
            // keeps what was passed in and false is returned; for example, 240 in stays 240. The
            // four getters below behave the same way.
            return GetRegistryDword(Properties.Resources.SOFTWARE_TALDAVIA_LCM, "screenX", ref screenX, screenX);
        }
        public bool GetScreenY(ref int screenY)
        {
            return GetRegistryDword(Properties.Resources.SOFTWARE_TALDAVIA_LCM, "screenY", ref screenY, screenY);
        }
        public bool GetScreenWidth(ref int screenWidth)
        {
            return GetRegistryDword(Properties.Resources.SOFTWARE_TALDAVIA_LCM, "screenWidth", ref screenWidth, screenWidth);
        }
        public bool GetScreenHeight(ref int screenHeight)
        {
            return GetRegistryDword(Properties.Resources.SOFTWARE_TALDAVIA_LCM, "screenHeight", ref screenHeight, screenHeight);
        }
        public bool GetFontHeight(ref int fontHeight)
        {
            return GetRegistryDword(Properties.Resources.SOFTWARE_TALDAVIA_LCM, "fontHeight", ref fontHeight, fontHeight);
        }
        #endregion
    }
}
