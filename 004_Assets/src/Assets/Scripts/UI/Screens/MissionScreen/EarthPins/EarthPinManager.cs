/*
 * Keeps the set of globe pins for the mission screen, drawing pin objects from a pool and indexing
 * them by a key built from the region's loca key and an appearance option. Each rebuild follows
 * mark and sweep. SetCurrentSelectedEra either releases every pin, when the era changed, or marks
 * every current key for removal. RegisterPinForRegionDef then unmarks and reuses, or creates, each
 * pin still needed, and RemoveUnUsedPins returns whatever is still marked to the pool. Both Create
 * methods run these steps in that order, so a pin shown before and after a rebuild keeps its
 * object; OnInit must run before any pin is requested.
 */
namespace Assets.Scripts.UI.Screens.MissionScreen.EarthPins
{
    using AcierProtocol;
    using Assets.Scripts.Database;
    using Assets.Scripts.UI.Helpers;
    using Assets.Scripts.UI.Utils.Extensions;
    using System.Collections.Generic;
    using UnityEngine;

    public class EarthPinManager : MonoBehaviour
    {
        public EEra CurrentSelectedEra { get; private set; }

        [SerializeField]
        private GameObject m_earthPinPrefab;

        /// <summary>
        /// Pins currently shown, keyed by GeneratedEarthPinKey.
        /// </summary>
        private readonly Dictionary<string, EarthPinBase> m_usedCityPins = new Dictionary<string, EarthPinBase>();
        /// <summary>
        /// Keys marked for removal during a rebuild; RemoveUnUsedPins empties it.
        /// </summary>
        private readonly List<string> m_citiesToBeRemoved = new List<string>();
        private GameObjectCache m_objectCache;

        public bool IsPinsCreated
        {
            get { return m_usedCityPins.Count > 0; }
        }

        public void OnInit()
        {
            // The pool parents pins under this transform, and ten are created ahead of time.
            m_objectCache = new GameObjectCache(m_earthPinPrefab, transform);
            m_objectCache.Reserve(10);
        }

        public GameObject GetPin()
        {
            return m_objectCache.Dequeue().Item;
        }

        /// <summary>
        /// Empties the map and returns every pooled object at once; the list of marked keys is left
        /// as it is.
        /// </summary>
        public void ReleaseObjects()
        {
            m_usedCityPins.Clear();
            m_objectCache.ReleaseAll(null);
        }

        /// <summary>
        /// Returns null when no pin exists for that region and option.
        /// </summary>
        public EarthPinBase GetUsedPinByEarthPinLocaKey(RegionDefinition _regiondef, string _regionAppearanceOption = "")
        {
            EarthPinBase cityPin = null;
            string id = GeneratedEarthPinKey(_regiondef, _regionAppearanceOption);
            m_usedCityPins.TryGetValue(id, out cityPin);

            return cityPin;
        }

        /// <summary>
        /// Only locations in the selected set's era get pins. Each such region gets one pin per
        /// appearance option plus a default pin under the empty option. A pin starts selected only
        /// when auto-selection is on, its region shares the selected region's loca key and its
        /// option equals the current mission's option; the default pin is selected when the mission
        /// has no option. A region found at several locations maps to the same keys, so the later
        /// registration overwrites the selection flag.
        /// </summary>
        public void CreateRegionPinsForCampaignMissions(MissionsAtLocation[] _missionsAtLocation, LocationSet _selectedLocationSet, MissionInfo _currentMission, bool _autoSelectPin = true)
        {
            RegionDefinition optionalRegiondef = _selectedLocationSet.GetRegionDefinition();
            global::Database.LocaKey optionalEarthPinEntry = optionalRegiondef.GetRegionEarthPinLoca(string.Empty);

            SetCurrentSelectedEra(_selectedLocationSet.era);
            for (int i = 0; i < _missionsAtLocation.Length; ++i)
            {
                MissionsAtLocation location = _missionsAtLocation[i];
                if (location.location.era != _selectedLocationSet.era)
                {
                    continue;
                }

                RegionDefinition regiondef = location.location.GetRegionDefinition();
                global::Database.LocaKey earthPinLocaKey = regiondef.GetRegionEarthPinLoca(string.Empty);

                for (int j = 0; j < regiondef.AppearanceOptions.Count; j++)
                {
                    string appearanceOptionName = regiondef.AppearanceOptions[j].Name;
                    bool isSelected = _autoSelectPin && earthPinLocaKey.Key == optionalEarthPinEntry.Key && _currentMission.regionAppearanceOption == appearanceOptionName;
                    RegisterPinForRegionDef(regiondef, appearanceOptionName, isSelected);    
                }

                bool isDefaultPinSelected = _autoSelectPin && earthPinLocaKey.Key == optionalEarthPinEntry.Key && string.IsNullOrEmpty(_currentMission.regionAppearanceOption);
                RegisterPinForRegionDef(regiondef, string.Empty, isDefaultPinSelected);
            }

            EarthPinBase currentPin;
            // After all registrations, the current mission's pin is re-targeted at the selected
            // region and that mission's option.
            string key = GeneratedEarthPinKey(optionalRegiondef, _currentMission.regionAppearanceOption);
            if (m_usedCityPins.TryGetValue(key, out currentPin))
            {
                currentPin.SetTargetRegion(optionalRegiondef, _currentMission.regionAppearanceOption);
            }

            RemoveUnUsedPins();
        }

        /// <summary>
        /// An index past the end of the list releases all pins instead. The selected mission's
        /// default pin is registered first, using the auto-select flag. Other missions of the same
        /// era add an unselected default pin only when their loca key differs, so they cannot
        /// overwrite the selected pin.
        /// </summary>
        public void CreateRegionPinsForContractMissions(List<Mission> _missions, int _selectedIndex, bool _autoSelectPin = true)
        {
            if (_missions.Count > _selectedIndex)
            {
                Mission selectedMission = _missions[_selectedIndex];
                SetCurrentSelectedEra(selectedMission.locationSet.era);

                RegionDefinition regiondef = selectedMission.GetRegionDefinition();
                global::Database.LocaKey earthPinLocaKey = regiondef.GetRegionEarthPinLoca(string.Empty);
                RegisterPinForRegionDef(regiondef, string.Empty, _autoSelectPin);

                for (int i = 0; i < _missions.Count; i++)
                {
                    Mission mission = _missions[i];
                    if (i == _selectedIndex || mission.locationSet.era != selectedMission.locationSet.era)
                    {
                        continue;
                    }

                    RegionDefinition regiondefForMission = mission.GetRegionDefinition();
                    global::Database.LocaKey earthPinLocaKeyForMission = regiondefForMission.GetRegionEarthPinLoca(string.Empty);
                    if (earthPinLocaKeyForMission.Key != earthPinLocaKey.Key)
                    {
                        RegisterPinForRegionDef(mission.GetRegionDefinition(), string.Empty, false);
                    }
                }

                EarthPinBase currentPin;
                string key = GeneratedEarthPinKey(regiondef, string.Empty);
                if (m_usedCityPins.TryGetValue(key, out currentPin))
                {
                    currentPin.SetTargetRegion(regiondef, string.Empty);
                }

                RemoveUnUsedPins();
            }
            else
            {
                ReleaseObjects();
            }
        }

        /// <summary>
        /// On an era change nothing is kept, so no keys are marked. Otherwise all current keys are
        /// marked, and the caller's registrations decide which of them survive.
        /// </summary>
        private void SetCurrentSelectedEra(EEra _eraLocation)
        {
            if (CurrentSelectedEra != _eraLocation)
            {
                ReleaseObjects();
            }
            else
            {
                m_citiesToBeRemoved.AddRange(m_usedCityPins.Keys);
            }

            CurrentSelectedEra = _eraLocation;
        }

        /// <summary>
        /// Every marked key must still be in the map, because the indexer throws otherwise. This
        /// holds while only SetCurrentSelectedEra marks keys and RegisterPinForRegionDef unmarks
        /// them.
        /// </summary>
        public void RemoveUnUsedPins()
        {
            for (int i = 0; i < m_citiesToBeRemoved.Count; i++)
            {
                string cityKey = m_citiesToBeRemoved[i];
                var item = m_usedCityPins[cityKey];
                m_objectCache.Release(item.gameObject);
                m_usedCityPins.Remove(cityKey);
            }
            m_citiesToBeRemoved.Clear();
        }

        /// <summary>
        /// The key is the loca key followed by the lower-cased option name: for example, key 42
        /// with "Winter" gives "42winter", and the empty option gives "42". Options that differ
        /// only in case share a pin.
        /// </summary>
        private string GeneratedEarthPinKey(RegionDefinition _region, string _appearanceOptionName)
        {
            global::Database.LocaKey earthPinLocaKey = _region.GetRegionEarthPinLoca(_appearanceOptionName);
            return earthPinLocaKey.Key + _appearanceOptionName.ToLower();
        }

        private void RegisterPinForRegionDef(RegionDefinition _region, string _appearanceOptionName, bool _isSelected)
        {
            string generatedKey = GeneratedEarthPinKey(_region, _appearanceOptionName);

            if (m_citiesToBeRemoved != null)
            {
                // Unmarks the first matching key, so the sweep keeps this pin.
                for (int i = 0; i < m_citiesToBeRemoved.Count; ++i)
                {
                    string key = m_citiesToBeRemoved[i];
                    if (key == generatedKey)
                    {
                        m_citiesToBeRemoved.RemoveAt(i);
                        break;
                    }
                }
            }

            EarthPinBase earthPin = null;
            if (!m_usedCityPins.TryGetValue(generatedKey, out earthPin))
            {
                GameObject newPin = GetPin();
                earthPin = newPin.GetComponent<EarthPinBase>();
            }

            earthPin.name = generatedKey;
            // The pin is activated before SetTargetRegion because that call starts a coroutine,
            // which Unity refuses on an inactive object. Activation also subscribes the pin to its
            // alignment box.
            earthPin.gameObject.SetActive(true);
            earthPin.SetTargetRegion(_region, _appearanceOptionName);
            earthPin.IsSelected = _isSelected;

            // Assigning through the indexer stores a new pin, or overwrites the entry for a reused
            // one.
            m_usedCityPins[generatedKey] = earthPin;
        }

        private void OnDestroy()
        {
            m_citiesToBeRemoved.Clear();
            m_usedCityPins.Clear();
            // The pooled pin objects are destroyed together with the manager.
            m_objectCache.Destroy();
        }
    }
}
