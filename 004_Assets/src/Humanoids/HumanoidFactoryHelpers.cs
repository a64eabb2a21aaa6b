/*
 * Builds humanoid objects from template objects. CopyPrefabToTarget copies physics, navigation,
 * animation, effect and audio components onto a target, then moves the template's child transforms
 * under it. The material helpers map a material to a lowercase atlas material path for each atlas
 * page and era, cache the generated names in a list of MaterialID records, and resolve the path
 * through HumanoidData unless isBuilder is set. A GameID-keyed dictionary holds GameObjects until
 * ClearGoCache replaces it. FindNodeRecursive searches child transforms by name, and
 * MaterialsCompatible checks whether materials share the same three textures.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using AcierProtocol;

using Humanoids;
using Database;
using SharedBaseLib.Core;
using Assets.Scripts.Mission.Utilities;

namespace Humanoids {

	public static class HumanoidFactoryHelpers {
		/// <summary>
		/// When true, MaterialOverride skips the HumanoidData lookup and always returns the source
		/// material.
		/// </summary>
		public static bool isBuilder = false;
		/// <summary>
		/// Holds every override name generated so far. It only grows and is searched linearly by
		/// MaterialOverrideName.
		/// </summary>
		static readonly BBList<MaterialID> s_overrideNames = new BBList<MaterialID>();

		/// <summary>
		/// Names the navmesh area that CopyNavMeshAgent uses to place the target before adding the
		/// agent.
		/// </summary>
		public static string ms_LayerName = "GroundSurface";
        /// <summary>
        /// The first object added for a GameID stays until ClearGoCache swaps in a new dictionary.
        /// </summary>
        static BBDictionary<GameID, UnityEngine.GameObject> m_GoCache = new BBDictionary<GameID, UnityEngine.GameObject>();

		/// <summary>
		/// Only the four shape settings are copied to a newly added collider; every other collider
		/// setting keeps Unity's default.
		/// </summary>
		public static void CopyCapsuleCollider(UnityEngine.CapsuleCollider _source, UnityEngine.GameObject _dest ) {
			UnityEngine.CapsuleCollider cc = _dest.AddComponent<UnityEngine.CapsuleCollider>();
			cc.center = _source.center;
			cc.radius = _source.radius;
			cc.height = _source.height;
			cc.direction = _source.direction;
		}

		/// <summary>
		/// Adds a new Rigidbody to _dest and copies only the listed physics settings onto it.
		/// </summary>
		public static void CopyRigidbody( UnityEngine.Rigidbody _source, UnityEngine.GameObject _dest ) {
			UnityEngine.Rigidbody rb = _dest.AddComponent<UnityEngine.Rigidbody>();
			rb.mass = _source.mass;
			rb.drag = _source.drag;
			rb.angularDrag = _source.angularDrag;
			rb.useGravity = _source.useGravity;
			rb.isKinematic = _source.isKinematic;
			rb.interpolation = _source.interpolation;
			rb.collisionDetectionMode = _source.collisionDetectionMode;
			rb.constraints = _source.constraints;
		}

		/// <summary>
		/// Samples the nearest navmesh point within 1000 units of the world origin, limited to the
		/// one area bit for _layerName. For example, area index 3 gives mask 1 &lt;&lt; 3 = 8. If
		/// no point is found, the origin itself is returned.
		/// </summary>
		public static UnityEngine.Vector3 FindValidNavMeshPosition(string _layerName){
			UnityEngine.NavMeshHit hit;
     
			if (UnityEngine.NavMesh.SamplePosition (new UnityEngine.Vector3(0,0,0), out hit, 1000, 1 << UnityEngine.NavMesh.GetAreaFromName(_layerName))) {
				return hit.position;
			}
			return new UnityEngine.Vector3 (0,0,0);
		}

		public static void CopyNavMeshAgent( UnityEngine.NavMeshAgent _source, UnityEngine.GameObject _dest ) {

			//warning: this function uses NavMesh.GetAreaFromName() which creates garbage (doubled allocations) in editor mode when used often. 

			// in order to properly set the size of the agent we need to know in which layer it is before adding the NavMeshAgent component
			_dest.transform.position = FindValidNavMeshPosition (ms_LayerName);
		
			// The agent is added after the target has been moved onto the named area, then its
			// movement, avoidance and area settings are copied one by one.
			UnityEngine.NavMeshAgent na = _dest.AddComponent<UnityEngine.NavMeshAgent>();
			na.radius = _source.radius;
			na.speed = _source.speed;
			na.acceleration = _source.acceleration;
			na.angularSpeed = _source.angularSpeed;
			na.stoppingDistance = _source.stoppingDistance;
			na.autoTraverseOffMeshLink = _source.autoTraverseOffMeshLink;
			na.autoBraking = _source.autoBraking;
			na.autoRepath = _source.autoRepath;
			na.height = _source.height;
			na.baseOffset = _source.baseOffset;
			na.obstacleAvoidanceType = _source.obstacleAvoidanceType;
			na.avoidancePriority = _source.avoidancePriority;
			na.areaMask = _source.areaMask;
		}

		/// <summary>
		/// Only the controller, root motion, update mode and culling mode are copied; the
		/// destination must already have an Animator.
		/// </summary>
		public static void CopyAnimatorData( UnityEngine.Animator _source, UnityEngine.Animator _dest ) {
			_dest.runtimeAnimatorController = _source.runtimeAnimatorController;
			_dest.applyRootMotion = _source.applyRootMotion;
			_dest.updateMode = _source.updateMode;
			_dest.cullingMode = _source.cullingMode;
		}

		/// <summary>
		/// Copies components in a fixed order: collider, rigidbody, agent, animator settings, the
		/// custom controllers, audio, and finally the children. The outer profiling Start here
		/// pairs with the last Stop, and each inner Start pairs with the next Stop.
		/// </summary>
		public static void CopyPrefabToTarget( UnityEngine.GameObject _source, UnityEngine.GameObject _dest ) {
			SolraDor.Debug.Profiling.Start("CopyPrefabToTarget", float.MaxValue);

			UnityEngine.CapsuleCollider cc = _source.GetComponent<UnityEngine.CapsuleCollider>();
			if ( cc ) {
				CopyCapsuleCollider(cc, _dest);
			}

			UnityEngine.Rigidbody rb = _source.GetComponent<UnityEngine.Rigidbody>();
			if ( rb ) {
				CopyRigidbody(rb, _dest);
			}

			UnityEngine.NavMeshAgent na = _source.GetComponent<UnityEngine.NavMeshAgent>();
			if ( na ) {
				CopyNavMeshAgent(na, _dest);
			}

			UnityEngine.Animator animatorStateA = _source.GetComponent<UnityEngine.Animator>();
			UnityEngine.Animator animatorStateB = _dest.GetComponent<UnityEngine.Animator>();

			// No Animator is added here; settings are copied only when both objects already have
			// one.
			if ( animatorStateA != null && animatorStateB != null ) {
				SolraDor.Debug.Profiling.Start("CopyAnimatorData", float.MaxValue);
				CopyAnimatorData( animatorStateA, animatorStateB );
				SolraDor.Debug.Profiling.Stop();
			}

			SolraDor.Debug.Profiling.Start("AnimatorDataController", float.MaxValue);
			AnimatorDataController aoc = _source.GetComponent<AnimatorDataController>();
			if ( aoc ) {
				AnimatorDataController.Copy(aoc, _dest);
			}
			SolraDor.Debug.Profiling.Stop();

			SolraDor.Debug.Profiling.Start("AnimationController", float.MaxValue);
			AnimationController ao = _source.GetComponent<AnimationController>();
			if ( ao ) {
				AnimationController.Copy(ao, _dest);
			}
			SolraDor.Debug.Profiling.Stop();

			// Effects
			SolraDor.Debug.Profiling.Start("EffectController", float.MaxValue);
			EffectController eo = _source.GetComponent<EffectController>();
			if ( eo ) {
				EffectController.Copy(eo, _dest);
			}
			SolraDor.Debug.Profiling.Stop();

			// AudioSources
			SolraDor.Debug.Profiling.Start("AudioSource", float.MaxValue);
			UnityEngine.AudioSource audioSourceSrc = _source.GetComponent<UnityEngine.AudioSource>();
			if ( audioSourceSrc != null ) {

				// The audio source is added first, then configured from the template through
				// AudioSourceFactory.
				UnityEngine.AudioSource audioSourceDst = _dest.AddComponent<UnityEngine.AudioSource>();
				Assets.Scripts.Audio.AudioSourceFactory.CopyFromTemplate( audioSourceSrc, audioSourceDst );
			}
			SolraDor.Debug.Profiling.Stop();

			// Copy all the transforms
			UnityEngine.Transform tssrc = _source.transform;
			UnityEngine.Transform tsdst = _dest.transform;

			// Registering bones
			for ( int i = tssrc.childCount, n=0; i > n; n++ ) {
				SolraDor.Debug.Profiling.Start("Transforms", float.MaxValue);
				UnityEngine.Transform child = tssrc.GetChild(0);
				// Setting parent keeps the world transform and changes the local values, so the
				// old local position, rotation and scale are saved and restored to keep the same
				// pose under the new parent. Storing a Vector3 in a Vector4 sets w to 0, and w is
				// dropped when it is converted back.
				UnityEngine.Vector4 posi = child.localPosition;
				UnityEngine.Quaternion rot = child.localRotation;
				UnityEngine.Vector3 scale = child.localScale;

				child.parent = tsdst;

				child.localPosition = posi;
				child.localRotation = rot;
				child.localScale = scale;
				SolraDor.Debug.Profiling.Stop();
			}

			SolraDor.Debug.Profiling.Stop();
		}
		
		/// <summary>
		/// Searches depth-first in pre-order and checks _base itself first. The first transform
		/// whose name matches exactly is returned, or null if none does.
		/// </summary>
		public static UnityEngine.Transform FindNodeRecursive( UnityEngine.Transform _base, string _name ) {
			if ( _base.name == _name ) {
				return _base;
			}

			int numChildren = _base.childCount;
			UnityEngine.Transform returnTransform = null;
			for ( int i = 0; numChildren > i; i++ ) {
				returnTransform = FindNodeRecursive( _base.GetChild(i), _name );
				if ( returnTransform != null ) {
					return returnTransform;
				}
			}

			return null;
		}

		public static void PreloadEditorData() {
		}

        /// <summary>
        /// Returns true only when there are at least two materials, the first has non-null
        /// _MainTex, _BumpMap and _MaskTex, and every material is non-null and has those same three
        /// texture references. A single material or an empty list returns false, and one material
        /// with a different _BumpMap also makes the result false.
        /// </summary>
        public static bool MaterialsCompatible(List<UnityEngine.Material> _materials) {
            int count = _materials.Count;
            if (count > 1 && _materials[0] != null) {
                UnityEngine.Texture albedo  = _materials[0].HasProperty("_MainTex") ? _materials[0].GetTexture("_MainTex") : null;
                UnityEngine.Texture normal = _materials[0].HasProperty("_BumpMap") ? _materials[0].GetTexture("_BumpMap") : null;
                UnityEngine.Texture mask = _materials[0].HasProperty("_MaskTex") ? _materials[0].GetTexture("_MaskTex") : null;

                if (albedo == null || normal == null || mask == null) {
                    return false;
                }

                for (int i = 0; i < count; i++) {
                    UnityEngine.Material mat = _materials[i];
                    if (mat == null) {
                        return false;
                    }
                    if (!mat.HasProperty("_MainTex") || mat.GetTexture("_MainTex") != albedo) {
                        return false;
                    }
                    if (!mat.HasProperty("_BumpMap") || mat.GetTexture("_BumpMap") != normal) {
                        return false;
                    }
                    if (!mat.HasProperty("_MaskTex") || mat.GetTexture("_MaskTex") != mask) {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Matches on the CRC of the source string plus the atlas page and era. On a miss it builds
        /// a new MaterialID, caches it, and returns its name, so repeated calls reuse the same
        /// string.
        /// </summary>
        public static string MaterialOverrideName(string _source, HumanoidDef.EAtlasPage _atlasPage, EEra _age) {
            foreach (MaterialID id in s_overrideNames) {
                if (id.Equals(_source, _atlasPage, _age)) {
                    return id.Name;
                }
            }

            string result = string.Empty;
            var newId = new MaterialID(_source, _atlasPage, _age);
            s_overrideNames.Add(newId);
            result = newId.Name;

            return result;
        }

        /// <summary>
        /// Returns null for a missing or destroyed material, and for names that already start with
        /// "atlas_" in any case, so atlas materials are not remapped again.
        /// </summary>
        public static string MaterialOverrideSafeName(UnityEngine.Material _source, HumanoidDef.EAtlasPage _atlasPage, EEra _age) {
            if (!_source) {
                return null;
            }

            string name = _source.name;
            if (name.StartsWith("atlas_", StringComparison.OrdinalIgnoreCase)) {
                return null;
            }

            return MaterialOverrideName(name, _atlasPage, _age);
        }

        /// <summary>
        /// Returns the HumanoidData material found under the override name. It falls back to
        /// _source when there is no override name, when isBuilder is set, or when the lookup fails.
        /// </summary>
        public static UnityEngine.Material MaterialOverride(UnityEngine.Material _source, HumanoidDef.EAtlasPage _atlasPage, EEra _age) {
            string name = MaterialOverrideSafeName(_source, _atlasPage, _age);
            if (name == null) {
                return _source;
            }


            UnityEngine.Material result = null;

            // This pipeline is used by both the builder and the game, so we need to avoid
            // performing database file work if we dont need to (for the builder)
            if (isBuilder) {
            } else {
                UnityEngine.Material mat = null;
                if (HumanoidData.TryFindMaterial(name, out mat)) {
                    return mat;
                }
            }

            if (result != null) {
                return result;
            }

            return _source;
        }

        /// <summary>
        /// Packs scale into x and y and offset into z and w. For example, scale (2,1) with offset
        /// (0.5,0) gives (2,1,0.5,0).
        /// </summary>
        public static UnityEngine.Vector4 TextureOffset(UnityEngine.Material _mat, String _tag) {
            UnityEngine.Vector2 tileOffset  = _mat.GetTextureOffset(_tag);
            UnityEngine.Vector2 tileScale   = _mat.GetTextureScale(_tag);
            return new UnityEngine.Vector4(tileScale.x, tileScale.y, tileOffset.x, tileOffset.y);
        }

        public static void ClearGoCache() {
            // The old dictionary is replaced rather than emptied; the cached GameObjects are not
            // destroyed here.
            m_GoCache = new BBDictionary<GameID, UnityEngine.GameObject>();
        }

        public static bool TryGetCachedGo(GameID _id, out UnityEngine.GameObject _go) {
            return m_GoCache.TryGetValue(_id, out _go);
        }

        public static void AddGoToCache(GameID _id, UnityEngine.GameObject _object) {
            // Adding a GameID that is already cached does nothing, so the first object stays.
            if (!m_GoCache.ContainsKey(_id)) {
                m_GoCache.Add(_id, _object);
            }
        }

        /// <summary>
        /// Keeps the source CRC, atlas page and era for matching, together with the generated
        /// lowercase material path.
        /// </summary>
        class MaterialID {
            /// <summary>
            /// This one builder is shared by all instances and reset to length 0 before each name
            /// is built.
            /// </summary>
            static StringBuilder s_Stringbuilder = new StringBuilder(1024);
            readonly uint m_hashCRC;
            readonly uint m_source;
            readonly HumanoidDef.EAtlasPage m_atlasPage;
            readonly EEra m_age;

            internal string Name { get; private set; }

            internal MaterialID(string _source, HumanoidDef.EAtlasPage _atlasPage, EEra _age) {
                m_source = StringCRC32.Compute(_source);
                m_atlasPage = _atlasPage;
                m_age = _age;

                s_Stringbuilder.Length = 0;
                s_Stringbuilder.Append("Assets/RuntimeAssets/Character/Atlases/Materials");
                s_Stringbuilder.Append("/atlas_");
                s_Stringbuilder.Append(Era.ToListString(_age, string.Empty));
                s_Stringbuilder.Append("_");
                s_Stringbuilder.Append(_atlasPage.ToString());
                s_Stringbuilder.Append("_");
                // Only the file name of the source is kept, so "Robes/cloth" contributes "cloth",
                // and ".mat" is added when the source lacks it in any case. The path is then
                // lowercased.
                s_Stringbuilder.Append(Path.GetFileName(_source));
                if (!_source.EndsWith(".mat", StringComparison.OrdinalIgnoreCase)) {
                   s_Stringbuilder.Append(".mat");
                }

                Name = s_Stringbuilder.ToString().ToLower();
                // The CRC of the lowercased name serves as the hash code.
                m_hashCRC = StringCRC32.ComputeLowerCase(Name);
            }

            /// <summary>
            /// Compares the source CRC, atlas page and era, not the generated name.
            /// </summary>
            internal bool Equals(string _source, HumanoidDef.EAtlasPage _atlasPage, EEra _age) {
                return StringCRC32.Compute(_source) == m_source && _atlasPage == m_atlasPage && _age == m_age;
            }

            public override int GetHashCode() {
                return (int)m_hashCRC;
            }
        }
	}
}
