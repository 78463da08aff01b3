using System.Linq;

namespace LCMManaged
{
    /// <summary>
    /// This "class" allows customers to register for the following events:
    /// - WiFi Scan Results 
    /// - Ping Results 
    /// - WiFi Status 
    /// - ProfileChanged
    /// - GlobalSettingsChanged
    /// </summary>
    #region Event delegate declarations

    /// <summary>
    /// This delegate allows WifiScanResultsEventArgs being generated
    /// whenever WiFiScanResults available from Silex Wi-Fi chipset.
    /// </summary>
    /// <returns>Returns none</returns>
    /// <param name="e">WifiScanResultsEventArgs</param>
    public delegate void WSM_WiFiScanResultsDelegate(WifiScanResultsEventArgs e);

    /// <summary>
    /// This delegate allows WifiPingResultsEventArgs being generated
    /// whenever you have completed a test ping.
    /// </summary>
    /// <returns>Returns none</returns>
    /// <param name="e">WifiPingResultsEventArgs</param>
    public delegate void WPM_WiFiPingResultDelegate(WifiPingResultsEventArgs e);

    /// <summary>
    /// This delegate allows WifiStatusEventArgs being generated
    /// whenever Silex Wi-Fi chipset is in the "associated" or "disconnected" state.
    /// </summary>
    /// <returns>Returns none</returns>
    /// <param name="e">WifiStatusEventArgs</param>
    public delegate void WSM_WiFiStatusDelegate(WifiStatusEventArgs e);

    /// <summary>
    /// This delegate allows LCM user being informed when the user has saved the selected 
    /// profile or the user has loaded a brand new profile.
    /// </summary>
    /// <returns>Returns none</returns>
    public delegate void WPD_ProfileChangeDelegate();

    /// <summary>
    /// This delegate allows LCM user being informed when the user has saved the globals 
    /// or the user has loaded a brand new profile.
    /// </summary>
    /// <returns>Returns none</returns>
    public delegate void GS_GlobalChangeDelegate();

    /// <summary>
    /// This delegate lets LCM user being informed when 
    /// a profile has changed.
    /// </summary>
    /// <returns>Returns none</returns>
    public delegate void PM_ProfileChangeDelegate();

    #endregion
}
