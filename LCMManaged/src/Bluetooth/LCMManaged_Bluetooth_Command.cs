using System;

namespace LCMManaged.Bluetooth
{
    /// <summary>
    /// This "class" allows customers to register for the bluetooth status event.
    /// </summary>
    #region Event delegate declarations

    /// <summary>
    /// This delegate allows BluetoothStatusEventArgs being generated
    /// whenever Silex bluetooth chipset is in the "connected" or "disconnected" state.
    /// </summary>
    /// <returns>Returns none</returns>
    /// <param name="e">BluetoothStatusEventArgs</param>
    public delegate void BSM_BluetoothStatusDelegate(BluetoothStatusEventArgs e);
    /// <summary>
    /// Receives the event data when a local SPP check changes.
    /// </summary>
    public delegate void BLS_LocalSppCheckChangedDelegate(BluetoothCheckChangedEventArgs eventArgs);
    /// <summary>
    /// This delegate allows LCM user being informed when the user has saved a checked local SPP service
    /// </summary>
    /// <returns>Returns none</returns>
    public delegate void BS_ServiceChangeDelegate(Boolean isEnabled);
    /// <summary>
    /// Takes only an enabled or disabled flag and returns nothing, so the handler learns no other
    /// detail of the change.
    /// </summary>
    public delegate void BSM_ManagerServiceChangeDelegate(Boolean isEnabled);

    #endregion
}
