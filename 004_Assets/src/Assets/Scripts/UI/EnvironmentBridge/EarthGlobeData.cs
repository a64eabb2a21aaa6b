/*
 * Holds the scene references for the menu globe and a lookup of its pins, built in two stages.
 * InitEarthGlobeObjects resolves the globe rig and light by hierarchy path. Init then stores the
 * two cameras and walks the pin container to build EarthPins. Each pin entry keeps precomputed
 * angles toward that pin and its child city pins. GetCityPinPosition maps a city pin from the game
 * camera's view into the UI camera's world space, and Clear drops every reference so the data can
 * be rebuilt.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.UI.EnvironmentBridge
{
    public class EarthGlobeData
    {
        /// <summary>
        /// Record for one pin. LookAt comes from PrecalculateEarthTarget's Vector2, widened to a
        /// Vector3 whose z is 0.
        /// </summary>
        public class EarthPinLocation
        {
            public EarthPinLocation(Vector3 _lookAt, GameObject _earthPin, Dictionary<int, GameObject> _cityPins)
            {
                LookAt = _lookAt;
                EarthPin = _earthPin;
                CityPins = _cityPins;
            }

            public Vector3 LookAt { get; private set; }
            public GameObject EarthPin { get; private set; }
            /// <summary>
            /// Keyed by the integer value of CityExtensions.CityIdentifier, as filled in
            /// CollectEarthPins.
            /// </summary>
            public Dictionary<int, GameObject> CityPins { get; private set; }
        }

        /// <summary>
        /// Keyed by the integer value of EraExtensions.EEarthPin. It is filled by Init and emptied
        /// by Clear.
        /// </summary>
        public readonly Dictionary<int, EarthPinLocation> EarthPins = new Dictionary<int, EarthPinLocation>();

        public Camera GameCamera { get; private set; }
        public Camera UiMainCamera { get; private set; }
        public GameObject EarthParent { get; private set; }
        public GameObject EarthPinsContainer { get; private set; }
        public GameObject EarthLight { get; private set; }

        public Transform EarthGlobe { get; private set; }    
        public Transform EarthLookAt { get; private set; }  
        public Transform EarthCamSpace { get; private set; }
        public Transform EarthOuterAim { get; private set; }
        public Transform EarthLiftRotate { get; private set; }
        /// <summary>
        /// Set true by Init and not reset by Clear.
        /// </summary>
        public bool Initialized { get; private set; }

        /// <summary>
        /// Reads false while EarthParent is unresolved; setting it at that point does nothing.
        /// </summary>
        public bool IsGlobeActive
        {
            get { return EarthParent != null && EarthParent.activeSelf; }
            set { if (EarthParent != null) EarthParent.SetActive(value); }
        }

        /// <summary>
        /// Same null guard as IsGlobeActive, applied to the directional light object.
        /// </summary>
        public bool IsLightActive
        {
            get { return EarthLight != null && EarthLight.gameObject.activeSelf; }
            set
            {
                if (EarthLight != null)
                {
                    EarthLight.gameObject.SetActive(value);
                }
            }
        }

        /// <summary>
        /// Returns null for any pin type that had no child under the pin container when Init ran.
        /// </summary>
        public EarthPinLocation GetPinLocation(EraExtensions.EEarthPin _type)
        {
            EarthPinLocation result;
            if (EarthPins.TryGetValue((int)_type, out result)) return result;
            return null;
        }

        /// <summary>
        /// WorldToViewportPoint gives x,y in 0..1 across the game camera's view, and z as the
        /// distance in world units from that camera. ViewportToWorldPoint reuses that z as the UI
        /// camera's depth before z is flattened to 0. An unknown pin type or city returns
        /// Vector3.zero.
        /// </summary>
        public Vector3 GetCityPinPosition(EraExtensions.EEarthPin _type, CityExtensions.CityIdentifier _cityIdentifier)
        {
            EarthPinLocation pinLocation = GetPinLocation(_type);

            if (pinLocation != null)
            {
                GameObject cityPinTransform;

                if (pinLocation.CityPins.TryGetValue((int) _cityIdentifier, out cityPinTransform))
                {
                    Vector3 pos = GameCamera.WorldToViewportPoint(cityPinTransform.transform.position);
                    pos = UiMainCamera.ViewportToWorldPoint(pos);


                    return new Vector3(pos.x, pos.y, 0);
                }
            }

            return Vector3.zero;
        }

        /// <summary>
        /// InitEarthGlobeObjects must have succeeded first, because CollectEarthPins reads
        /// EarthPinsContainer and PrecalculateEarthTarget reads EarthGlobe. A repeated call returns
        /// early, so the pins are collected once.
        /// </summary>
        public void Init(GameObject _parent, Camera _gameCamera, Camera _uiMainCamera)
        {
            if (Initialized)
            {
                return;
            }

            GameCamera = _gameCamera;
            UiMainCamera = _uiMainCamera;

            CollectEarthPins();

            Initialized = true;
        }

        /// <summary>
        /// Returns false at the first path GameObject.Find cannot resolve, before any property is
        /// assigned, so a failed call changes nothing. On success the globe root's world rotation
        /// is reset to identity. EnvironmentBridgeMain.Awake calls Init afterwards, so pin angles
        /// are computed with the root unrotated.
        /// </summary>
        public bool InitEarthGlobeObjects()
        {
            GameObject rootEarth;
            GameObject globe;
            GameObject earthPins;
            GameObject lookAt;
            GameObject camSpace;
            GameObject outerAim;

            if (!EnvironmentBridgeMain.TryFind("EnvScenario/Menu Objects/Object Earth", out rootEarth)) return false;
            GameObject rootLight;
            if (!EnvironmentBridgeMain.TryFind("EnvScenario/Directional light", out rootLight)) return false;
            if (!EnvironmentBridgeMain.TryFind("EnvScenario/Menu Objects/Object Earth/skROOT_Globe", out globe)) return false;
            if (!EnvironmentBridgeMain.TryFind("EnvScenario/Menu Objects/Object Earth/skROOT_Globe/EarthPins", out earthPins)) return false;
            if (!EnvironmentBridgeMain.TryFind("EnvScenario/Menu Objects/Object Earth/CamSpace/LiftRotate/LookAt", out lookAt)) return false;
            if (!EnvironmentBridgeMain.TryFind("EnvScenario/Menu Objects/Object Earth/CamSpace", out camSpace)) return false;
            if (!EnvironmentBridgeMain.TryFind("EnvScenario/Menu Objects/Object Earth/OuterAim", out outerAim)) return false;
            GameObject liftRotate;
            if (!EnvironmentBridgeMain.TryFind("EnvScenario/Menu Objects/Object Earth/CamSpace/LiftRotate", out liftRotate)) return false;

            EarthParent = rootEarth;
            EarthLight = rootLight;
            EarthPinsContainer = earthPins;
            EarthGlobe = globe.transform;
            EarthLookAt = lookAt.transform;
            EarthCamSpace = camSpace.transform;
            EarthOuterAim = outerAim.transform;
            EarthLiftRotate = liftRotate.transform;
            EarthParent.transform.rotation = Quaternion.identity;

            return true;
        }

        public void Clear()
        {
            GameCamera = null;
            UiMainCamera = null;
            EarthParent = null;
            EarthPinsContainer = null;
            EarthLight = null;
            EarthGlobe = null;
            EarthLookAt = null;
            EarthCamSpace = null;
            EarthOuterAim = null;
            EarthLiftRotate = null;
            EarthPins.Clear();
        }

        /// <summary>
        /// Each direct child of the pin container is one pin. The first nine characters of its name
        /// are dropped, and the rest is parsed case-insensitively as an EEarthPin. Each
        /// grandchild's full name is parsed as a CityIdentifier. Enum.Parse throws on a name that
        /// matches no value, Substring throws on a name shorter than nine characters, and
        /// Dictionary.Add throws on a repeated key. So the names must map to distinct values.
        /// </summary>
        private void CollectEarthPins()
        {
            Transform pins = EarthPinsContainer.transform;

            for (int i = 0; i < pins.childCount; i++)
            {
                Transform pin = pins.GetChild(i);

                string trimmedName = pin.name.Substring(9);

                EraExtensions.EEarthPin pinType =
                    (EraExtensions.EEarthPin) Enum.Parse(typeof (EraExtensions.EEarthPin), trimmedName, true);

                var cityPins = new Dictionary<int, GameObject>(pin.childCount);

                for (int j = 0; j < pin.childCount; j++)
                {
                    Transform city = pin.GetChild(j);

                    var cityIdentifier = (CityExtensions.CityIdentifier)Enum.Parse(typeof(CityExtensions.CityIdentifier), city.name, true);
                    cityPins.Add((int)cityIdentifier, city.gameObject);
                }

                Vector2 vector = PrecalculateEarthTarget(pin.gameObject);

                EarthPins.Add((int)pinType, new EarthPinLocation(vector, pin.gameObject, cityPins));
            }
        }

        /// <summary>
        /// Turns the offset from globe centre to pin into two angles in degrees. With h = |dir| and
        /// y = dir.y, sin2 = y²/h and sin1 = h − sin2. That makes cos/sin1 equal to |y| divided by
        /// the horizontal distance, so tan = atan of that ratio. tan2 is the yaw atan2(x, z). Both
        /// are negated. Example: dir (0,1,1) gives h≈1.414, sin2≈0.707, sin1≈0.707, cos≈0.707,
        /// atan(1)=45°, yaw 0°, result (−45, 0).
        /// </summary>
        private Vector2 PrecalculateEarthTarget(GameObject go)
        {
            Vector3 dir = (go.transform.position - EarthGlobe.transform.position);
            float hyp = dir.magnitude;
            float sin = dir.y;
            float sin2 = (sin * sin) / hyp;
            float sin1 = hyp - sin2;

            float cos = Mathf.Sqrt(sin1 * sin2);
            float tan = Mathf.Atan(cos / sin1);

            float tan2 = Mathf.Atan2(dir.x, dir.z);

            return new Vector2((tan*Mathf.Rad2Deg)*-1, (tan2 * Mathf.Rad2Deg)*-1);
        }
    }
}
