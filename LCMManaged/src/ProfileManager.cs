using System;
using System.Collections.Generic;
using System.Text;
using Taldavia.WIFI;

namespace LCMManaged
{
    /// <summary>
    /// Holds the radio's profiles as Profile objects, in the radio's order, plus the third-party
    /// config; RefreshConfigs reloads them. The active config is asked from the radio on each
    /// call, so it is right even after an activation made elsewhere.
    /// </summary>
    sealed class ProfileManager
    {
        public event WPD_ProfileChangeDelegate PM_ProfileChangedEvent; // raised when any profile's setting changes

        // singleton instance of the Profile Manager
        static ProfileManager instance;

        List<Profile> profiles = new List<Profile>();
        Profile thirdPartyProfile;

        // default constructor
        ProfileManager()
        {
            RefreshConfigs();
        }

        // singleton instance
        public static ProfileManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ProfileManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Rereads the third-party config and every profile from the radio. When the profiles
        /// cannot be read, the list read before stays.
        /// </summary>
        public SDK.SDCERR RefreshConfigs()
        {
            // The old profiles no longer forward their changes.
            if (thirdPartyProfile != null)
            {
                thirdPartyProfile.ProfileChangedEvent -= Profile_ProfileChangedEvent;
            }
            SDK.SDC3rdPartyConfig thirdPartyConfig = new SDK.SDC3rdPartyConfig();
            SDK.Get3rdPartyConfig(ref thirdPartyConfig);
            thirdPartyProfile = new Profile(thirdPartyConfig);
            thirdPartyProfile.ProfileChangedEvent += new PM_ProfileChangeDelegate(Profile_ProfileChangedEvent);

            SDK.SDCConfig[] configs = new SDK.SDCConfig[SDK.MAX_CONFIGS];
            UInt32 count = SDK.MAX_CONFIGS;
            SDK.SDCERR result = SDK.GetAllConfigs(configs, ref count);
            if (result != SDK.SDCERR.SUCCESS)
            {
                return result;
            }

            foreach (Profile profile in profiles)
            {
                profile.ProfileChangedEvent -= Profile_ProfileChangedEvent;
            }
            profiles = new List<Profile>();
            for (uint i = 0; i < count; i++)
            {
                Profile profile = new Profile(configs[i]);
                profile.listindex = i;
                profile.ProfileChangedEvent += new PM_ProfileChangeDelegate(Profile_ProfileChangedEvent);
                profiles.Add(profile);
            }

            return result;
        }

        // number of profiles, the third-party config not counted
        public uint NumberofProfiles
        {
            get
            {
                return (uint)profiles.Count;
            }
        }

        // profile names in the radio's order
        public string[] getProfileNames()
        {
            string[] names = new string[profiles.Count];
            for (int i = 0; i < profiles.Count; i++)
            {
                names[i] = profiles[i].getName();
            }
            return names;
        }

        /// <summary>
        /// Position of the active profile in getProfileNames. The radio counts its profiles from 1
        /// and reports 0 for the third-party config, which gives 0xFFFFFFFF here: as an int, -1,
        /// no list selection.
        /// </summary>
        public uint ActiveProfileIndex()
        {
            UInt32 index = 0;
            SDK.GetCurrentConfig(ref index, new StringBuilder());
            return index - 1;
        }

        public bool IsThirdPartyActive()
        {
            UInt32 index = 0;
            SDK.GetCurrentConfig(ref index, new StringBuilder());
            return index == 0;
        }

        public string GetActiveProfileConnectedSSID()
        {
            return GetActiveProfile().getSSID();
        }

        public string GetActiveProfileName()
        {
            return GetActiveProfile().getName();
        }

        /// <summary>
        /// The profile the radio uses; the third-party config while it is active or while the
        /// active profile is not in the list read last.
        /// </summary>
        public Profile GetActiveProfile()
        {
            UInt32 index = 0;
            StringBuilder name = new StringBuilder();
            SDK.GetCurrentConfig(ref index, name);
            if (index != 0)
            {
                foreach (Profile profile in profiles)
                {
                    if (profile.getName().Equals(name.ToString()))
                    {
                        return profile;
                    }
                }
            }
            return thirdPartyProfile;
        }

        /// <summary>
        /// The profile at a position of the profile dialog's list: the profiles, then the
        /// third-party config.
        /// </summary>
        public Profile GetConfigAsProfileUI(int index)
        {
            if (index >= 0 && index < profiles.Count)
            {
                return profiles[index];
            }
            return thirdPartyProfile;
        }

        // copy of the config of the profile at this position
        public void getConfig(ref SDK.SDCConfig config, uint index)
        {
            config = profiles[(int)index].config;
        }

        /// <summary>
        /// True when no stored profile and not the third-party config has this name.
        /// </summary>
        public bool IsProfileUnique(string name)
        {
            SDK.SDCConfig config = new SDK.SDCConfig();
            if (name.Equals(Properties.Resources.THIRDPARTYCONFIG))
            {
                return false;
            }
            return SDK.GetConfig(name, ref config) != SDK.SDCERR.SUCCESS;
        }

        /// <summary>
        /// Makes a name no profile has from an SSID: the SSID itself, else the SSID with _1, _2, ...
        /// appended, cut to fit the radio's name length. False when none is free.
        /// </summary>
        public bool CreateUniqueProfileName(string ssid, ref string name)
        {
            for (int i = 0; i <= SDK.MAX_CONFIGS; i++)
            {
                string suffix = (i == 0) ? "" : "_" + i;
                string candidate = ssid;
                if (candidate.Length + suffix.Length > SDK.CONFIG_NAME_SZ - 1)
                {
                    candidate = candidate.Substring(0, SDK.CONFIG_NAME_SZ - 1 - suffix.Length);
                }
                candidate += suffix;
                if (candidate.Length > 0 && IsProfileUnique(candidate))
                {
                    name = candidate;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// After an import the profiles are reread and the config the radio names as active
        /// (after a replace, the radio's choice among the imported ones) is activated again, so the
        /// radio runs on the imported settings.
        /// </summary>
        public void setActiveConfigToImportedConfig()
        {
            RefreshConfigs();
            UInt32 index = 0;
            StringBuilder name = new StringBuilder();
            SDK.GetCurrentConfig(ref index, name);
            SDK.ActivateConfig(name.ToString());
        }

        // forward a profile's change to the listeners of the manager
        private void Profile_ProfileChangedEvent()
        {
            WPD_ProfileChangeDelegate myEvent = PM_ProfileChangedEvent;
            if (myEvent != null)
            {
                myEvent();
            }
        }
    }
}
