/*
 * Works out what a region shows in the UI: the text keys for name, short name, date and earth pin,
 * and the banner, map and earth-pin images. Each value comes from a named AppearanceOption when
 * that option sets it, and from the RegionDefinition itself otherwise. Each getter has a string
 * overload that finds the option by name, ignoring case, and passes it on. An unknown name gives a
 * null option, which means the base values. The short-name and earth-pin keys fall back further to
 * the resolved region name.
 */
using Assets.Scripts.Database;
using Assets.Scripts.UI.Localization;
using System;
using Database;

namespace Assets.Scripts.UI.Utils.Extensions
{
    public static class RegionDefinitionExtension
    {
        public static RegionDefinition.AppearanceOption GetRegionAppearanceOption(this RegionDefinition _regiondef, string _name)
        {
            // Returns the first option whose Name matches ignoring case, or null.
            for (int i = 0; i < _regiondef.AppearanceOptions.Count; ++i)
            {
                var appearanceOption = _regiondef.AppearanceOptions[i];
                if (String.Equals(appearanceOption.Name, _name, StringComparison.InvariantCultureIgnoreCase))
                {
                    return appearanceOption;
                }
            }
            return null;
        }

        public static LocaKey GetRegionNameLoca(this RegionDefinition _regiondef, string _name)
        {
            return GetRegionNameLoca(_regiondef, _regiondef.GetRegionAppearanceOption(_name));
        }

        public static LocaKey GetRegionNameLoca(this RegionDefinition _regiondef, RegionDefinition.AppearanceOption _appearance)
        {
            // An option's key overrides the base only when it is non-null and not
            // StringId.Invalid.
            LocaKey key = _regiondef.NameLocaKey;
            if (_appearance != null
                && _appearance.NameLocaKey != null
               && _appearance.NameLocaKey.Key != (int)StringId.Invalid)
            {
                key = _appearance.NameLocaKey;
            }
            return key;
        }

        public static LocaKey GetRegionNameShortLoca(this RegionDefinition _regiondef, string _name)
        {
            return GetRegionNameShortLoca(_regiondef, _regiondef.GetRegionAppearanceOption(_name));
        }

        public static LocaKey GetRegionNameShortLoca(this RegionDefinition _regiondef, RegionDefinition.AppearanceOption _appearance)
        {
            // Uses the same override rule as the name key, applied to the short name.
            LocaKey key = _regiondef.NameShortLocaKey;
            if (_appearance != null
                && _appearance.NameShortLocaKey != null
                && _appearance.NameShortLocaKey.Key != (int)StringId.Invalid)
            {
                key = _appearance.NameShortLocaKey;
            }

            // A short name that is missing, null or has a key of 0 or below falls back to the full
            // region name, which may itself come from the option.
            if (key == null || key.Key <= 0)
            {
                key = GetRegionNameLoca(_regiondef, _appearance);
            }

            return key;
        }
        public static LocaKey GetRegionDateLoca(this RegionDefinition _regiondef, string _name)
        {
            return GetRegionDateLoca(_regiondef, _regiondef.GetRegionAppearanceOption(_name));
        }

        public static LocaKey GetRegionDateLoca(this RegionDefinition _regiondef, RegionDefinition.AppearanceOption _appearance)
        {
            // Uses the same override rule as the name key, with no further fallback.
            LocaKey key = _regiondef.DateLocaKey;
            if (_appearance != null
                && _appearance.DateLocaKey != null
                && _appearance.DateLocaKey.Key != (int)StringId.Invalid)
            {
                key = _appearance.DateLocaKey;
            }
            return key;
        }

        public static LocaKey GetRegionEarthPinLoca(this RegionDefinition _regiondef, string _name)
        {
            return GetRegionEarthPinLoca(_regiondef, _regiondef.GetRegionAppearanceOption(_name));
        }

        public static LocaKey GetRegionEarthPinLoca(this RegionDefinition _regiondef, RegionDefinition.AppearanceOption _appearance)
        {
            LocaKey key = _regiondef.EarthPinLocaKey;
            if (_appearance != null
                && _appearance.EarthPinLocaKey != null
                && _appearance.EarthPinLocaKey.Key != (int)StringId.Invalid)
            {
                key = _appearance.EarthPinLocaKey;
            }

            // A key of 0 falls back to the region name key, resolved with the same option.
            if (key.Key == 0)
            {
                key = GetRegionNameLoca(_regiondef, _appearance);
            }

            return key;
        }

        public static UnityResource GetRegionBanner(this RegionDefinition _regiondef, string _name)
        {
            return GetRegionBanner(_regiondef, _regiondef.GetRegionAppearanceOption(_name));
        }

        public static UnityResource GetRegionBanner(this RegionDefinition _regiondef, RegionDefinition.AppearanceOption _appearance)
        {
            UnityResource value = _regiondef.Banner;
            // An image overrides the base only when the option's resource has a non-empty path.
            if (_appearance != null && _appearance.Banner != null
                && !String.IsNullOrEmpty(_appearance.Banner.GetResourcePath()))
            {
                value = _appearance.Banner;
            }
            return value;
        }

        public static UnityResource GetRegionMap(this RegionDefinition _regiondef, string _name)
        {
            return GetRegionMap(_regiondef, _regiondef.GetRegionAppearanceOption(_name));
        }

        public static UnityResource GetRegionMap(this RegionDefinition _regiondef, RegionDefinition.AppearanceOption _appearance)
        {
            UnityResource value = _regiondef.Map;
            // Uses the same non-empty path rule as the banner, applied to the map.
            if (_appearance != null && _appearance.Map != null
                && !String.IsNullOrEmpty(_appearance.Map.GetResourcePath()))
            {
                value = _appearance.Map;
            }
            return value;
        }

        public static UnityResource GetRegionEarthPinImg(this RegionDefinition _regiondef, string _name)
        {
            return GetRegionEarthPinImg(_regiondef, _regiondef.GetRegionAppearanceOption(_name));
        }

        public static UnityResource GetRegionEarthPinImg(this RegionDefinition _regiondef, RegionDefinition.AppearanceOption _appearance)
        {
            UnityResource value = _regiondef.EarthPinImg;
            // Uses the same non-empty path rule as the banner, applied to the earth-pin image.
            if (_appearance != null && _appearance.EarthPinImg != null
                && !String.IsNullOrEmpty(_appearance.EarthPinImg.GetResourcePath()))
            {
                value = _appearance.EarthPinImg;
            }
            return value;
        }
    }
}
