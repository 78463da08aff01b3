/*
 * Maps SDK enum values to localized texts through Program.GetString and builds the parallel option
 * and value arrays behind the settings lists. The two status methods switch on a state and have a
 * fallback text. findOptionString looks a raw profile value up in a values array and returns the
 * text at the same index. BuildDisplayData fills the same pair of arrays for one global setting
 * and passes them, with the current value, to DisplaySetup. In every list both arrays have equal
 * length and pair by index. The roam lists take every member of an SDK enum; the others are
 * written out or counted in loops.
 */
using System;
using Taldavia.WIFI;
using Taldavia.Bluetooth;

namespace LCMManaged
{
  /// <summary>
  /// Turns radio values into the texts the screens show, and builds the option lists of the
  /// settings combo boxes. Every value the radio can hold for a setting has an option.
  /// </summary>
  public static class DisplayTranslation
  {
    public static String getWifiStatus(SDK.CARDSTATE cardState)
    {
      switch (cardState)
      {
        case SDK.CARDSTATE.CARD_NOT_PRESENT:
          return Program.GetString("NOT_PRESENT");
        case SDK.CARDSTATE.CARD_NOT_ASSOCIATED:
          return Program.GetString("NOT_ASSOCIATED");
        case SDK.CARDSTATE.CARD_ASSOCIATED:
          return Program.GetString("ASSOCIATED");
        case SDK.CARDSTATE.CARD_AUTHENTICATED:
          return Program.GetString("AUTHENTICATED");
        case SDK.CARDSTATE.USER_RADIO_OFF:
          return Program.GetString("RADIO_OFF");
        case SDK.CARDSTATE.ASLEEP:
          return Program.GetString("ASLEEP");
        case SDK.CARDSTATE.ADAPTER_NOT_FOUND:
          return Program.GetString("ADAPTER_NOT_FOUND");
        // Any state not listed above, including a value outside the enum, shows as hardware
        // failure.
        default:
          return Program.GetString("HARDWARE_FAILURE");
      }
    }

    /// <summary>
    /// The rate counts in 500 kbit/s, so 11 gives "5.5" and 108 gives "54".
    /// </summary>
    public static String getWifiBitRateString(SDK.BITRATE bitRate)
    {
      // Dividing by 2.0 keeps the half. Integer division would turn 11 into 5 instead of 5.5.
      return ((int)bitRate / 2.0).ToString();
    }

    public static String getBluetoothStatus(SDKBT.BT_MODULE_STATE moduleState)
    {
      switch (moduleState)
      {
        case SDKBT.BT_MODULE_STATE.DISABLED:
          return Program.GetString("DISABLED");
        case SDKBT.BT_MODULE_STATE.INITIALIZING:
          return Program.GetString("INITIALIZING");
        case SDKBT.BT_MODULE_STATE.ENABLED_DISCONNECTED:
          return Program.GetString("NOT_CONNECTED");
        // Any state other than the three listed, including a value outside the enum, shows as
        // connected.
        default:
          return Program.GetString("CONNECTED");
      }
    }

    /// <summary>
    /// The option text of a profile value; a value without an option shows as its number.
    /// </summary>
    public static String findOptionString(ProfileItemTag tag, Int32 value)
    {
      String[] options = null;
      Int32[] values = null;

      // Only WEP_TYPE_ITEM has a list. For any other tag, values stays null and the number is
      // returned as text.
      switch (tag)
      {
        case ProfileItemTag.WEP_TYPE_ITEM:
          options = new String[] { Program.GetString("OPEN"), Program.GetString("WEP"), Program.GetString("WEP_8021X"),
                                   Program.GetString("WPA_PSK_TKIP"), Program.GetString("WPA_TKIP"), Program.GetString("WPA2_PSK_AES"),
                                   Program.GetString("WPA2_AES"), Program.GetString("CCKM_TKIP"), Program.GetString("CCKM_AES"),
                                   Program.GetString("WPA_PSK_AES"), Program.GetString("WPA_AES"), Program.GetString("WPA2_PSK_TKIP"),
                                   Program.GetString("WPA2_TKIP") };
          // This array pairs with the option array by position: the Nth value is shown with the
          // Nth text. Both arrays must be edited together and keep 13 entries each.
          values = new Int32[] { (int)SDK.WEPTYPE.WEPTYPE_OPEN, (int)SDK.WEPTYPE.WEPTYPE_OPEN_KEY, (int)SDK.WEPTYPE.WEPTYPE_WEP,
                                 (int)SDK.WEPTYPE.WEPTYPE_WPAPSK_TKIP, (int)SDK.WEPTYPE.WEPTYPE_WPA_TKIP_8021X, (int)SDK.WEPTYPE.WEPTYPE_WPA2PSK_AES,
                                 (int)SDK.WEPTYPE.WEPTYPE_WPA2_AES_8021X, (int)SDK.WEPTYPE.WEPTYPE_CCKM_TKIP, (int)SDK.WEPTYPE.WEPTYPE_CCKM_AES,
                                 (int)SDK.WEPTYPE.WEPTYPE_WPAPSK_AES, (int)SDK.WEPTYPE.WEPTYPE_WPA_AES_8021X, (int)SDK.WEPTYPE.WEPTYPE_WPA2PSK_TKIP,
                                 (int)SDK.WEPTYPE.WEPTYPE_WPA2_TKIP_8021X };
          break;
      }

      if (values != null)
      {
        // IndexOf gives the first match. A value not in the list gives -1 and falls through to the
        // number.
        Int32 index = Array.IndexOf(values, value);
        if (index >= 0)
        {
          return options[index];
        }
      }
      return value.ToString();
    }

    /// <summary>
    /// Option texts and raw SDK values for one global setting, with the given value selected.
    /// </summary>
    public static DisplaySetup BuildDisplayData(GlobalItemTag tag, Int32 value)
    {
      String[] options = null;
      Int32[] values = null;

      switch (tag)
      {
        case GlobalItemTag.ROAM_TRIGGER_ITEM:
          // The minus sign exists only in the text; values keeps the enum's numbers unchanged. A
          // member of 70 would read "-70" followed by the DBM text.
          values = EnumValues(typeof(SDK.ROAM_TRIG));
          options = new String[values.Length];
          for (int i = 0; i < values.Length; i++)
            options[i] = "-" + values[i] + Program.GetString("DBM");
          break;

        case GlobalItemTag.ROAM_DELTA_ITEM:
          // Unlike the trigger, the delta shows its number without a sign.
          values = EnumValues(typeof(SDK.ROAM_DELTA));
          options = new String[values.Length];
          for (int i = 0; i < values.Length; i++)
            options[i] = values[i] + Program.GetString("DBM");
          break;

        case GlobalItemTag.ROAM_PERIOD_ITEM:
          values = EnumValues(typeof(SDK.ROAM_PERIOD));
          options = new String[values.Length];
          for (int i = 0; i < values.Length; i++)
            options[i] = values[i] + " " + Program.GetString("SECONDS");
          break;

        case GlobalItemTag.BG_CHANNEL_ITEM:
          // The last entry (CHANNEL_SETTING_ID.CUSTOM_CHANNELS) holds any other channel mask.
          options = new String[] { Program.GetString("ALL_CHANNELS"), Program.GetString("CHANNELS_1_6_11"),
                                   Program.GetString("CHANNELS_1_7_13"), Program.GetString("CUSTOM") };
          // Because the current value itself fills the last slot, the list always contains it,
          // whatever mask the radio holds.
          values = new Int32[] { GlobalSetting.FULL, GlobalSetting.CHAN_1611, GlobalSetting.CHAN_1713, value };
          break;

        case GlobalItemTag.DFS_CHANNEL_ITEM:
          options = new String[] { Program.GetString("OFF"), Program.GetString("FULL"), Program.GetString("OPTIMIZED") };
          values = new Int32[] { (int)SDK.DFS_CHANNELS.DFS_OFF, (int)SDK.DFS_CHANNELS.DFS_FULL, (int)SDK.DFS_CHANNELS.DFS_OPTIMIZED };
          break;

        case GlobalItemTag.ADHOC_CHANNEL_ITEM:
          // Channels 1 to 14, with each value one more than its index. Their texts are looked up
          // as CHANNEL_1 to CHANNEL_14.
          values = new Int32[14];
          options = new String[14];
          for (int i = 0; i < 14; i++)
          {
            values[i] = i + 1;
            options[i] = Program.GetString("CHANNEL_" + (i + 1));
          }
          break;

        case GlobalItemTag.CCX_FEATURES_ITEM:
          options = new String[] { Program.GetString("OFF"), Program.GetString("OPTIMIZED"), Program.GetString("FULL") };
          values = new Int32[] { (int)SDK.CCX_FEATURES.CCX_OFF, (int)SDK.CCX_FEATURES.CCX_OPTIMIZED, (int)SDK.CCX_FEATURES.CCX_FULL };
          break;

        case GlobalItemTag.AUTH_SERVER_ITEM:
          options = new String[] { Program.GetString("AUTH_SERVER_TYPE_1"), Program.GetString("AUTH_SERVER_TYPE_2") };
          // Plain indices 0 and 1 rather than SDK enum members.
          values = new Int32[] { 0, 1 };
          break;

        case GlobalItemTag.TTLS_INNER_ITEM:
          options = new String[] { Program.GetString("AUTO"), Program.GetString("MSCHAPV2"), Program.GetString("MSCHAP"),
                                   Program.GetString("PAP"), Program.GetString("CHAP"), Program.GetString("EAP_MSCHAPV2") };
          values = new Int32[] { (int)SDK.TTLS_INNER_METHOD.TTLS_INNER_METHOD_AUTO, (int)SDK.TTLS_INNER_METHOD.TTLS_INNER_METHOD_MSCHAPV2,
                                 (int)SDK.TTLS_INNER_METHOD.TTLS_INNER_METHOD_MSCHAP, (int)SDK.TTLS_INNER_METHOD.TTLS_INNER_METHOD_PAP,
                                 (int)SDK.TTLS_INNER_METHOD.TTLS_INNER_METHOD_CHAP, (int)SDK.TTLS_INNER_METHOD.TTLS_INNER_METHOD_EAP_MSCHAPV2 };
          break;

        case GlobalItemTag.PMK_CACHE_ITEM:
          options = new String[] { Program.GetString("STANDARD"), Program.GetString("OPMK") };
          values = new Int32[] { 0, 1 };
          break;

        case GlobalItemTag.TX_DIVERSITY_ITEM:
          options = new String[] { Program.GetString("MAIN"), Program.GetString("AUX"), Program.GetString("ON") };
          values = new Int32[] { (int)SDK.TX_DIV.TXDIV_MAIN, (int)SDK.TX_DIV.TXDIV_AUX, (int)SDK.TX_DIV.TXDIV_ON };
          break;

        case GlobalItemTag.RX_DIVERSITY_ITEM:
          options = new String[] { Program.GetString("MAIN"), Program.GetString("AUX"),
                                   Program.GetString("START_ON_AUX"), Program.GetString("START_ON_MAIN") };
          values = new Int32[] { (int)SDK.RX_DIV.RXDIV_MAIN, (int)SDK.RX_DIV.RXDIV_AUX,
                                 (int)SDK.RX_DIV.RXDIV_START_AUX, (int)SDK.RX_DIV.RXDIV_START_MAIN };
          break;

        case GlobalItemTag.AGGRESSIVE_SCAN_ITEM:
          // The aggressive scan timer counts seconds; 0 turns aggressive scanning off.
          values = new Int32[11];
          options = new String[11];
          for (int i = 0; i < values.Length; i++)
          {
            values[i] = i;
            options[i] = (i == 0) ? Program.GetString("OFF") : i + " " + Program.GetString("SECONDS");
          }
          break;

        case GlobalItemTag.WME_ITEM:
        case GlobalItemTag.LED_ITEM:
        case GlobalItemTag.TRAY_ICON_ITEM:
        case GlobalItemTag.AUTO_PROF_ITEM:
          // These four on/off settings share one list of 0 and 1.
          options = new String[] { Program.GetString("OFF"), Program.GetString("ON") };
          values = new Int32[] { 0, 1 };
          break;

        case GlobalItemTag.DEBUG_LEVEL_ITEM:
          // Indices 1-3 log to the file and 4-6 to the debug output, at the same three levels.
          String logFile = " (" + Program.GetString("LOG_FILE") + ")";
          String debugOutput = " (" + Program.GetString("DEBUG_OUTPUT") + ")";
          options = new String[] { Program.GetString("OFF"),
                                   Program.GetString("LOW") + logFile, Program.GetString("MEDIUM") + logFile, Program.GetString("HIGH") + logFile,
                                   Program.GetString("LOW") + debugOutput, Program.GetString("MEDIUM") + debugOutput, Program.GetString("HIGH") + debugOutput };
          // Each value from 1 to 3 appears twice, so the value alone does not tell a log-file
          // index from a debug-output index.
          values = new Int32[] { 0, 1, 2, 3, 1, 2, 3 };
          break;

        default:
          // Settings edited as text have no options.
          return new DisplaySetup(tag);
      }

      return new DisplaySetup(tag, options, values, value);
    }

    private static Int32[] EnumValues(Type enumType)
    {
      // Enum.GetValues orders members by their unsigned numeric value, not by declaration order,
      // so the roam lists come out in ascending order. Convert.ToInt32 accepts any integral
      // underlying type.
      Array enumValues = Enum.GetValues(enumType);
      Int32[] values = new Int32[enumValues.Length];
      for (int i = 0; i < enumValues.Length; i++)
        values[i] = Convert.ToInt32(enumValues.GetValue(i));
      return values;
    }
  }
}
