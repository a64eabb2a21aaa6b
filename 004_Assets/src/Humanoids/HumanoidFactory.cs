/*
 * Builds humanoid GameObjects from database definitions by instantiating a body asset, merging a
 * head mesh into each body LOD, then adding colors, a head accessory and a scene position. A
 * preload cache keyed by a hash of the definition ID, head ID and override prefab holds inactive
 * templates under one shared parent. Creation clones a template when the hash matches and
 * otherwise assembles the model through PrepareBody, PrepareHead and CombineBodyAndHead.
 * Appearance (head, head material, accessory, colors) comes from the Randomize methods or the
 * caller, and both paths then apply it. The constructor runs Reset, which creates the cache
 * dictionary and fetches the database that later calls need.
 */
namespace Humanoids
{
	using AcierProtocol;
	using Assets.Scripts.Database;
	using Assets.Scripts.Engine.ExtensionMethods;
	using Assets.Scripts.Mission.Definitions;
	using Assets.Scripts.Mission.Utilities;
	using Database;
	using SharedBaseLib.Core;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using SolraDor;
	using SolraDor.Debug;
	using SolraDor.Utils;
	using SolraDor.Utils.Extensions;
	using UnityEngine;
	using Debug = UnityEngine.Debug;

	/// <summary>
	/// One shared instance; m_GameDb, m_CacheBase and m_PreloadCache persist across every precache
	/// and create call until Reset replaces them.
	/// </summary>
	public class HumanoidFactory : Singleton<HumanoidFactory>
	{
		#region Fields
		//Database pointer to not need to repeat this ugly null checking for Main.Instance.GameDB
		Database.GameDB m_GameDb;

		//the GameObject that is used to deactivate our preloaded characters
		GameObject m_CacheBase = null;

		//the dict containing all the preloaded humanoids
		BBDictionary<int, PreloadCacheEntry> m_PreloadCache;
		#endregion Fields

		#region Public Methods
		public HumanoidFactory()
		{
			// Reset fetches the database, destroys any old templates and creates the empty cache
			// dictionary that the precache and create methods read.
			Reset();
		}

		/// <summary>
		/// Destroys all preloaded humanoids and clears the preload cache.
		/// </summary>
		public void EmptyCache()
		{
			if (m_PreloadCache != null)
			{
				// Only the cached template GameObjects are destroyed; the stored animator
				// controllers are references and are just dropped with the entries.
				foreach (int key in m_PreloadCache.Keys)
				{
					PreloadCacheEntry entry;
					if (m_PreloadCache.TryGetValue(key, out entry))
					{
						UnityEngine.Object.Destroy(entry.Go);
					}
				}
				m_PreloadCache.Clear();
			}
			// The field is left null, so the cache cannot be used again until Reset assigns a new
			// dictionary.
			m_PreloadCache = null;
		}

		public void Reset()
		{
			SetupGameDb();

			// Old templates are destroyed before the new empty dictionary replaces the reference,
			// since afterwards nothing would point to them.
			EmptyCache();

			m_PreloadCache = new BBDictionary<int, PreloadCacheEntry>();

			// Object.Destroy is deferred to the end of the frame, so the object is renamed first;
			// otherwise GameObject.Find("CharacterCacheBase") in CacheBase could return the dying
			// object.
			if (m_CacheBase)
			{
				m_CacheBase.name = "DeletedCacheBase";
				UnityEngine.Object.Destroy(m_CacheBase);
			}
			m_CacheBase = null;
		}

		public bool PreCacheHumanoidFromType(NpcData.NpcType _npcType, GameID _overridePrefab)
		{
			// The NPC type is resolved to a humanoid definition through Main.Instance.GameDB
			// rather than m_GameDb, then handled like any definition.
			NpcData.INpcDefinition npcDef = NpcData.Instance.GetDefinition(_npcType);
			HumanoidDef humanoidDef = Main.Instance.GameDB.GetItem<HumanoidDef>(npcDef.HumanoidGameID);
			return PreCacheHumanoidFromDefinition(humanoidDef, _overridePrefab);
		}
		
		/// <summary>
		/// Precaches a humanoid from an ID (base+age+type+sex).
		/// </summary>
		/// <param name="_humandoidGameID"></param>
		/// <returns>True if the humanoid is loaded/precached </returns>
		public bool PreCacheHumanoidFromDB(GameID _humandoidGameID, GameID _overridePrefab = null)
		{
			HumanoidDef humanoidDef = m_GameDb.GetItem<HumanoidDef>(_humandoidGameID);
			
			// An unknown ID dumps the database contents and reports failure instead of throwing.
			if (humanoidDef == null)
			{
				m_GameDb.Dump();
				return false;
			}

			return PreCacheHumanoidFromDefinition(humanoidDef, _overridePrefab);
		}

		/// <summary>
		/// Precaches an humanoid from the given definition
		/// </summary>
		/// <param name="_def"></param>
		/// <returns>True if the humanoid is loaded/precached </returns>
		public bool PreCacheHumanoidFromDefinition(HumanoidDef _def, GameID _overridePrefab)
		{
			// The hash uses no appearance, so its head part comes only from _def.Head. A later
			// create call reuses this template only when its appearance has no head definition or
			// one whose GameID hashes the same.
			int humanoidHash = GetHumanoidHash(_def, null, _overridePrefab);
			// An entry with this key already exists, so nothing is built and the call still counts
			// as success.
			if (m_PreloadCache.ContainsKey(humanoidHash))
			{
				return true;
			}

			var humanoidToPreload = CreateHumanoidInternal(_def, null, _overridePrefab);

			if (humanoidToPreload == null)
			{
				return false;
			}

			// The template is deactivated and parked under the cache parent so it never shows in
			// the scene; clones made from it start inactive too.
			humanoidToPreload.SetActive(false);
			humanoidToPreload.transform.ParentTo(CacheBase);
			Animator animator = humanoidToPreload.GetComponent<Animator>();

			RuntimeAnimatorController runtimeAnimatorController = null;
			// The controller is taken off the template and kept in the entry;
			// CreateHumanoidFromDefinition puts it back on each clone after Instantiate.
			if (animator != null)
			{
				runtimeAnimatorController = animator.runtimeAnimatorController;
				animator.runtimeAnimatorController = null;
			}

			PreloadCacheEntry cacheEntry = new PreloadCacheEntry(runtimeAnimatorController, humanoidToPreload);
			// The ContainsKey check above guarantees the key is new here.
			m_PreloadCache.Add(humanoidHash, cacheEntry);

			return true;
		}

		public void RandomizeHumanoid(HumanoidDef _def, ICharacterAppearance _appearance, bool _chooseFirstColor = false)
		{
			HumanoidFactoryHelpers.PreloadEditorData();
			RandomizeHead(_def, _appearance);
			RandomizeAccessoire(_def, _appearance);
			RandomizeColor(_def, _appearance, _chooseFirstColor);
		}

		public void RandomizeHead(HumanoidDef _def, ICharacterAppearance _appearance)
		{
			// When the definition yields no head, HeadMaterials is cleared too, so later steps
			// fall back to the head asset's own material.
			_appearance.HeadDefinition = _def.GetHeadDef();
			_appearance.HeadMaterials = _appearance.HeadDefinition != null ? _appearance.HeadDefinition.GetHeadMaterial(_def.RandomHeadMaterial) : null;
		}

		public void RandomizeAccessoire(HumanoidDef _def, ICharacterAppearance _appearance)
		{
			// Without both a table and a resolved accessory definition the resource is cleared,
			// which makes ApplyAccessoire skip the accessory entirely.
			if (_def.AccessoryTable != null && _def.GetAccessoryDef() != null)
			{
				_appearance.HeadAccessoireResource = _def.GetAccessoryDef().GetRandomHeadAccessoire();
			}
			else
			{
				_appearance.HeadAccessoireResource = null;
			}
		}

		public void RandomizeColor(HumanoidDef _def, ICharacterAppearance _appearance, bool _chooseFirstColor)
		{
			// RandomColor chooses between a color table and the fixed body colors; a missing table
			// ID or a table not found in the database falls through to magenta for both colors.
			if (_def.RandomColor)
			{
				if (_def.ColorTable != null)
				{
					ColorTableDef colorTableDef = m_GameDb.GetItem<ColorTableDef>(_def.ColorTable);

					if (colorTableDef != null)
					{
						// _chooseFirstColor takes entry 0 of the table instead of a random pick;
						// CreateHumanoidFromDefinition asks for this when it builds a default
						// appearance.
						if (_chooseFirstColor)
						{
							ColorDef colorDef = m_GameDb.GetItem<ColorDef>(colorTableDef.Colors[0]);
							_appearance.Color0 = colorDef.Color0;
							_appearance.Color1 = colorDef.Color1;
							return;
						}

						Color rColor0;
						Color rColor1;
						colorTableDef.GetRandomColors(m_GameDb, out rColor0, out rColor1);
						_appearance.Color0 = rColor0;
						_appearance.Color1 = rColor1;
						return;
					}
				}

				_appearance.Color0 = Color.magenta;
				_appearance.Color1 = Color.magenta;
			}
			else
			{
				_appearance.Color0 = _def.BodyColor0;
				_appearance.Color1 = _def.BodyColor1;
			}
		}

		/// <summary>
		/// Each asset is prepared in turn, each wait finishing before the next starts: body, then
		/// the base head if one resolves, then the head material. _appearance.HeadMaterials must be
		/// set, because it is read without a check.
		/// </summary>
		public IEnumerator PreloadHumanoidFromDefinitionAsync(HumanoidDef _def, ICharacterAppearance _appearance)
		{
			yield return Main.Instance.StartCoroutine(_def.Body.PrepareAsync());

			HeadDef head_def = GetHeadDef(_def, _appearance);

			if (head_def != null && head_def.BaseHead != null)
			{
				yield return Main.Instance.StartCoroutine(head_def.BaseHead.PrepareAsync());
			}

			yield return Main.Instance.StartCoroutine(_appearance.HeadMaterials.Material.PrepareAsync());
		}
		
		/// <summary>
		/// Creates a humanoid from the database
		/// </summary>
		/// <param name="_humandoidGameID"></param> The gameID of the humanoid to create (Type + Sex + Age)
		/// <param name="_receiveShadows"></param> Toggles the shadow flag.
		/// <param name="_nameAndTag"></param>
		/// <param name="_overridePrefab"></param>
		/// <returns></returns>
		public GameObject CreateHumanoidFromDB(GameID _humandoidGameID, bool _receiveShadows, ICharacterAppearance _appearance, string _nameAndTag = null, GameID _overridePrefab = null)
		{
			// Same lookup and failure handling as PreCacheHumanoidFromDB, but a missing definition
			// returns null.
			HumanoidDef humanoidDef = m_GameDb.GetItem<HumanoidDef>(_humandoidGameID);

			if (humanoidDef == null)
			{
				m_GameDb.Dump();
				return null;
			}

			return CreateHumanoidFromDefinition(humanoidDef, _receiveShadows, _appearance, _nameAndTag, _overridePrefab);
		}

		/// <summary>
		/// Creates a humanoid from a definition
		/// </summary>
		/// <param name="_def"></param>
		/// <param name="_receiveShadows"></param> Toggles the shadow flag.
		/// <param name="_appearance"></param> pass null if you want a random appearance.
		/// <param name="_nameAndTag"></param>
		/// <param name="_overridePrefab"></param>
		/// <returns></returns>
		public GameObject CreateHumanoidFromDefinition(HumanoidDef _def, bool _receiveShadows, ICharacterAppearance _appearance, string _nameAndTag = null, GameID _overridePrefab = null)
		{
			SolraDor.Debug.Profiling.Start("HumanoidFactory::CreateHumanoidFromDefinition", float.MaxValue);

			// With no appearance given, a fresh one is filled by RandomizeHumanoid with the first
			// table color, so the body colors do not vary between calls.
			if (_appearance == null)
			{
				SolraDor.Debug.Profiling.Start("Setting Appearance", float.MaxValue);
				ICharacterAppearance rand_appearance = new CharacterAppearance();
				RandomizeHumanoid(_def, rand_appearance, true);
				_appearance = rand_appearance;
				SolraDor.Debug.Profiling.Stop();
			}

			HumanoidFactoryHelpers.PreloadEditorData();
			// Unlike precaching, this hash includes the appearance's head definition when it has
			// one.
			int humanoidHash = GetHumanoidHash(_def, _appearance, _overridePrefab);

			GameObject theHumanoid;
			PreloadCacheEntry cacheEntry;

			if (m_PreloadCache.TryGetValue(humanoidHash, out cacheEntry))
			{
				SolraDor.Debug.Profiling.Start("Instantiate", float.MaxValue);
				// Clone path: the template was built with no appearance, so after restoring the
				// controller AdjustAppearance applies colors and the head material to the copy.
				theHumanoid = GameObject.Instantiate(cacheEntry.Go) as GameObject;
				SolraDor.Debug.Profiling.Stop();
				Animator animator = theHumanoid.GetComponent<Animator>();
				if (animator != null)
				{
					animator.runtimeAnimatorController = cacheEntry.Controller;
				}

				AdjustAppearance(_def, _appearance, theHumanoid);

			}
			else
			{
				// Build path: the model is assembled directly with the appearance and shadow flag;
				// a failed body load ends the profiling scope and returns null.
				theHumanoid = CreateHumanoidInternal(_def, _appearance, _overridePrefab, _receiveShadows);
				if (theHumanoid == null)
				{
					SolraDor.Debug.Profiling.Stop();
					return null;
				}
			}

			// Both paths meet here. The accessory is attached before tinting, so a head
			// accessory's materials are tinted along with the body.
			ApplyAccessoire(_appearance, _def, theHumanoid, _receiveShadows);
			SetTinting(_appearance, theHumanoid);

			//registering the humanoid to the character layer	
			theHumanoid.SetLayerRecursively(LayerMask.NameToLayer("Character"));

			//because apparently sometimes the humanoid is at 0 0 0
			SolraDor.Debug.Profiling.Start("Activate", float.MaxValue);
			// A squared distance below 1 means the humanoid lies within one unit of the origin; it
			// is then moved to a position found on the navmesh by the helper.
			if (theHumanoid.transform.position.DistanceSquared(new Vector3(0.0f, 0.0f, 0.0f)) < 1.0f)
			{
				theHumanoid.transform.position = HumanoidFactoryHelpers.FindValidNavMeshPosition(HumanoidFactoryHelpers.ms_LayerName);
			}

			// Activation comes last, after layer, position and materials are set; clones of cached
			// templates are inactive until this point.
			theHumanoid.SetActive(true);
			SolraDor.Debug.Profiling.Stop();

			SolraDor.Debug.Profiling.Stop();
			return theHumanoid;
		}
		
		/// <summary>
		/// Hosts the skin on the desired target GO for disguise purposes. DO NOT USE THIS FOR ANYTHING ELSE.
		/// </summary>
		/// <param name="_gameID"></param> The Game ID of the skin we want to host.
		/// <param name="_target"></param> The target for the skin
		/// <param name="_appearance"></param> The desired appearance for the skin (typically a clone of our skinner's appearance).
		/// <returns></returns>
		public GameObject AddHumanoidSkin(GameID _gameID, GameObject _target, ICharacterAppearance _appearance)
		{
			// The skin is built with shadow receiving off and the given appearance, through the
			// normal create path.
			GameObject hostedSkin = CreateHumanoidFromDB(_gameID, false, _appearance);
			if (hostedSkin == null)
			{
				return null;
			}
			// Only the direct child named Body_LOD0 (named by CombineBodyAndHead) is kept; it is
			// moved under the target with an identity local transform and the rest of the created
			// humanoid is destroyed.
			Transform hostedBody = hostedSkin.transform.FindChild("Body_LOD0");
			if (hostedBody != null)
			{
				hostedBody.parent = _target.transform;
				hostedBody.name = "Disguise";
				hostedBody.localPosition = Vector3.zero;
				hostedBody.localRotation = Quaternion.identity;
				hostedBody.localScale = Vector3.one;

				GameObject hostedCopy = hostedBody.gameObject;

				UnityEngine.Object.Destroy(hostedSkin);

				Animator animator = _target.GetComponent<Animator>();
				if (animator != null)
				{
					// Rebind makes the target's Animator rebuild its bindings so it picks up the
					// newly parented renderer.
					animator.Rebind();
				}

				return hostedCopy;
			}

			return null;
		}

		/// <summary>
		/// Destroy an humanoid, destroying its instanced materials first when playing
		/// </summary>
		/// <param name="_go">The target to destroy</param>
		public void DestroyHumanoid(GameObject _go)
		{
			// Reading renderer.materials gives per-renderer material instances, which are
			// destroyed one by one before the GameObject itself.
			if (Application.isPlaying)
			{
				Renderer[] target_renderers = _go.GetComponentsInChildren<Renderer>();
				if (target_renderers != null)
				{
					for (int i = 0, imax = target_renderers.Length; imax > i; i++)
					{
						Material[] target_materials = target_renderers[i].materials;
						if (target_materials != null)
						{
							for (int j = 0, jmax = target_materials.Length; jmax > j; j++)
							{
								UnityEngine.Object.Destroy(target_materials[j]);
							}
						}
					}
				}

				UnityEngine.Object.Destroy(_go);
			}
			else
			{
				// In edit mode Object.Destroy is not allowed, so DestroyImmediate removes the
				// object at once.
				UnityEngine.Object.DestroyImmediate(_go);
			}
		}
		#endregion  Public Methods

		#region Properties
		/// <summary>
		/// Lazily finds an existing scene object named CharacterCacheBase or creates one; Unity's
		/// null comparison also treats a destroyed object as missing.
		/// </summary>
		GameObject CacheBase
		{
			get
			{
				if (m_CacheBase == null)
				{
					m_CacheBase = GameObject.Find("CharacterCacheBase");

					if (m_CacheBase == null)
					{
						m_CacheBase = new GameObject("CharacterCacheBase");
					}
				}

				return m_CacheBase;
			}
		}
		#endregion Properties

		#region Private Methods
		void SetupGameDb()
		{			
			m_GameDb = Main.SafeGameDb;
		}

		GameObject PrepareBody(HumanoidDef _def, GameID _overridePrefab = null)
		{
			SolraDor.Debug.Profiling.Start("HumanoidFactory::PrepareBody", float.MaxValue);
			
			// The prefab from the humanoid info (or the override prefab) is only a source for
			// CopyPrefabToTarget onto the instantiated body asset, and it is destroyed here
			// whether or not a body was built.
			HumanoidInfo humanoidInfo = HumanoidData.GetInfo(_def.CharType);

			GameObject bodyBase = humanoidInfo.GetPrefab(_overridePrefab);
			GameObject BaseBody = _def.Body.GetObject<GameObject>();
			GameObject body = null;

			// Returns null when the body asset is not loaded, which makes CreateHumanoidInternal
			// give up.
			if (BaseBody != null)
			{
				body = GameObject.Instantiate(BaseBody) as GameObject;
				HumanoidFactoryHelpers.CopyPrefabToTarget(bodyBase, body);
			}
			
			if (bodyBase != null)
			{
				GameObject.DestroyImmediate(bodyBase);
			}

			SolraDor.Debug.Profiling.Stop();
			return body;
		}

		GameObject PrepareHead(HumanoidDef _def, ICharacterAppearance _appearance)
		{
			SolraDor.Debug.Profiling.Start("HumanoidFactory::PrepareHead", float.MaxValue);

			HeadDef headDef = GetHeadDef(_def, _appearance);
			GameObject head = null;

			// The head is instantiated only when its base asset is already loaded; otherwise the
			// humanoid is built without a head.
			if (headDef != null && headDef.BaseHead != null && headDef.BaseHead.GetObject<UnityEngine.Object>() != null)
			{
				head = GameObject.Instantiate(headDef.BaseHead.AccessObject<GameObject>()) as GameObject;
			}

			SolraDor.Debug.Profiling.Stop();
			return head;
		}

		/// <summary>
		/// The appearance's head definition takes precedence over the definition's default head;
		/// null when neither resolves.
		/// </summary>
		HeadDef GetHeadDef(HumanoidDef _def, ICharacterAppearance _appearance)
		{
			if (_appearance != null && _appearance.HeadDefinition != null)
			{
				return _appearance.HeadDefinition;
			}
			if (_def.Head != null)
			{
				return m_GameDb.GetItem<HeadDef>(_def.Head);
			}
			return null;
		}

		/// <summary>
		/// The key is the XOR of the three hashes, with missing parts counted as 0. Example:
		/// charHash 5 and headHash 3 give 6, the same key as a charHash of 6 with no head and no
		/// override.
		/// </summary>
		int GetHumanoidHash(HumanoidDef _def, ICharacterAppearance _appearance = null, GameID _overridePrefab = null)
		{
			int charHash = _def.GameID.GetHashCode();
			int headHash = 0;
			int prefaHash = 0;

			HeadDef head_def = GetHeadDef(_def, _appearance);
			if (head_def != null)
			{
				headHash = head_def.GameID.GetHashCode();
			}

			if (_overridePrefab != null)
			{
				prefaHash = _overridePrefab.GetHashCode();
			}

			return charHash ^ headHash ^ prefaHash;
		}

		/// <summary>
		/// Internal humanoid creation function.
		/// </summary>
		/// <param name="_def"></param>
		/// <param name="_appearance"></param>
		/// <param name="_overridePrefab"></param>
		/// <param name="_receiveShadows"></param>
		/// <returns></returns>
		GameObject CreateHumanoidInternal(HumanoidDef _def, ICharacterAppearance _appearance = null, GameID _overridePrefab = null, bool _receiveShadows = false)
		{
			// Prepare body
			GameObject prepared_body = PrepareBody(_def, _overridePrefab);
			// Without a body nothing else is prepared.
			if (prepared_body == null)
			{
				return null;
			}

			//prepare head
			GameObject prepared_head = PrepareHead(_def, _appearance);

			// Get head material
			Material headMat = null;
			// The head's first renderer provides the default head material and gets the shadow
			// flag.
			if (prepared_head != null)
			{
				Renderer render = prepared_head.GetComponentInChildren<Renderer>();
				render.receiveShadows = _receiveShadows;
				headMat = render.sharedMaterial;
			}

			// An appearance head material replaces the default; if it is not loaded the error is
			// logged and the default is kept.
			if (_appearance != null && _appearance.HeadMaterials != null)
			{
				Material specializedHeadMat = _appearance.HeadMaterials.Material.GetObject<Material>();
				if (specializedHeadMat != null)
				{
					headMat = specializedHeadMat;
				}
				else
				{
					UnityEngine.Debug.LogError("Failed to load head material for " + _def.Name + " and " + _appearance.HeadDefinition.Name);
				}
			}

			if (prepared_head != null)
			{
				CombineBodyAndHead(_def, prepared_body, prepared_head, headMat, _receiveShadows);
			}
			else
			{
				// Without a head each body renderer, which must be a SkinnedMeshRenderer, gets its
				// own copy of the overridden material.
				Renderer[] all_renderers = prepared_body.GetComponentsInChildren<Renderer>();

				for (int i = 0, iMax = all_renderers.Length; i < iMax; i++)
				{
					all_renderers[i].receiveShadows = _receiveShadows;
					SkinnedMeshRenderer skinnedmesh = all_renderers[i] as SkinnedMeshRenderer;
					skinnedmesh.sharedMaterial = new Material(HumanoidFactoryHelpers.MaterialOverride(skinnedmesh.sharedMaterial, _def.AtlasPage, _def.Age.Fix()));

					// Passing the mesh's own vertex count marks every vertex as body (alpha 0) in
					// SplitColorMesh.
					SplitColorMesh(skinnedmesh.sharedMesh, skinnedmesh.sharedMesh.vertexCount);
				}
			}

			LODGroup lodGroup = prepared_body.GetComponent<LODGroup>();
			if (lodGroup != null)
			{
				// Bounds are recomputed because the renderers' meshes may have been replaced by
				// merged ones.
				lodGroup.RecalculateBounds();
			}

			// The head instance served only as a source of meshes, bones and material and is no
			// longer needed.
			GameObject.DestroyImmediate(prepared_head);

			// Light probes are configured after all mesh and material changes.
			ApplyLightProbes(prepared_body);

			return prepared_body;
		}

		public static void ApplyLightProbes(GameObject _theHumanoid)
		{
			Animator animator = _theHumanoid.GetComponent<Animator>();
			Transform neck = null;

			if (animator != null)
			{
				// The Chest bone is the probe anchor when an Animator exists; otherwise null is
				// passed.
				neck = animator.GetBoneTransform(HumanBodyBones.Chest);
			}

			Rendering.ConfigureLightProbes(_theHumanoid, neck);
		}

		/// <summary>
		/// Body renderer i is paired with head renderer i for each LOD, so the head needs at least
		/// as many renderers as the body. Each pair becomes one merged mesh on the body renderer.
		/// </summary>
		private static void CombineBodyAndHead(HumanoidDef _def, GameObject the_body, GameObject the_head, Material _headMaterial, bool _receiveShadows = false)
		{
			Renderer[] bodylodrender = the_body.GetComponentsInChildren<Renderer>();
			Renderer[] headlodrender = the_head.GetComponentsInChildren<Renderer>();
			Transform transform = the_body.transform;
			List<Material> mergedMats = new List<Material>();
			int nbOfLods = bodylodrender.Length;

			for (int i = 0, iMax = nbOfLods; iMax > i; i++)
			{
				bodylodrender[i].receiveShadows = _receiveShadows;
				headlodrender[i].receiveShadows = _receiveShadows;

				SkinnedMeshRenderer current_body_render = bodylodrender[i] as SkinnedMeshRenderer;
				SkinnedMeshRenderer current_head_render = headlodrender[i] as SkinnedMeshRenderer;

				// One combine slot per body submesh plus one for the head; a body with 2 submeshes
				// gives slots 0 and 1 for the body and slot 2 for the head.
				CombineInstance[] combine = new CombineInstance[current_body_render.sharedMesh.subMeshCount + 1];

				int submeshCount = 0;
				for (int j = 0; j < current_body_render.sharedMesh.subMeshCount; j++)
				{
					combine[submeshCount].mesh = current_body_render.sharedMesh;
					combine[submeshCount].subMeshIndex = j;
					combine[submeshCount].transform = Matrix4x4.identity;
					submeshCount++;
				}

				combine[submeshCount].mesh = current_head_render.sharedMesh;
				// Identity matrices keep the vertices in each mesh's own space; the head is
				// assumed to be authored in the body's space.
				combine[submeshCount].transform = Matrix4x4.identity;

				Mesh mergedMesh = new Mesh();

				mergedMats.Clear();
				Material[] materials = current_body_render.sharedMaterials;
				for (int j = 0, jMax = materials.Length; jMax > j; j++)
				{
					mergedMats.Add(new Material(HumanoidFactoryHelpers.MaterialOverride(materials[j], _def.AtlasPage, _def.Age.Fix())));
				}
				mergedMats.Add(new Material(HumanoidFactoryHelpers.MaterialOverride(_headMaterial, _def.AtlasPage, _def.Age.Fix())));

				// When MaterialsCompatible holds, submeshes are merged into one and drawn with a
				// single material; otherwise each submesh keeps its own material.
				bool compatibleMaterials = HumanoidFactoryHelpers.MaterialsCompatible(mergedMats);

				List<Transform> mergedBones = new List<Transform>();
				mergedBones.AddRange(current_body_render.bones);
				mergedBones.AddRange(current_head_render.bones);

				mergedMesh.CombineMeshes(combine, compatibleMaterials);
				mergedMesh.name = _def.Name + "_MergedBodyHead_LOD" + i;
				mergedMesh.RecalculateBounds();

				// The body submeshes were added first, so vertices below the body mesh's vertex
				// count are marked as body and the rest as head.
				SplitColorMesh(mergedMesh, current_body_render.sharedMesh.vertexCount);

				current_body_render.sharedMesh = mergedMesh;

				//one limitation of Unity's lod system is that if the mesh has more bones than the original one, the skinning information is wrong
				Transform[] mergedbones = new Transform[mergedBones.Count];

				// Head bones are appended after the body bones and are replaced by the node of the
				// same name found under the body root.
				for (int j = 0; j < mergedBones.Count; j++)
				{
					//the body bones are at the beginning in the combined list and stay as they are
					if (j < current_body_render.bones.Length)
					{
						mergedbones[j] = mergedBones[j];
					}
					else
					{
						//mapping the head bones onto the matching bones of the body
						mergedbones[j] = HumanoidFactoryHelpers.FindNodeRecursive(transform, mergedBones[j].name);
					}
				}
				current_body_render.bones = mergedbones;

				if (compatibleMaterials)
				{
					current_body_render.sharedMaterial = mergedMats[0];

					MaterialPropertyBlock propertyBlock = new MaterialPropertyBlock();
					current_body_render.GetPropertyBlock(propertyBlock);
					// The face texture offsets are read from the last entry (the head material) and
					// passed per renderer, because the merged mesh draws with mergedMats[0] only.
					propertyBlock.AddVector("_MainTex_Face", HumanoidFactoryHelpers.TextureOffset(mergedMats[mergedMats.Count - 1], "_MainTex"));
					propertyBlock.AddVector("_BumpMap_Face", HumanoidFactoryHelpers.TextureOffset(mergedMats[mergedMats.Count - 1], "_BumpMap"));
					propertyBlock.AddVector("_MaskTex_Face", HumanoidFactoryHelpers.TextureOffset(mergedMats[mergedMats.Count - 1], "_MaskTex"));
					current_body_render.SetPropertyBlock(propertyBlock);
				}
				else
				{
					// Unmerged submeshes keep one material each, in the order they were combined:
					// body materials, then head.
					current_body_render.sharedMaterials = mergedMats.ToArray();
				}

				// The Body_LOD name is relied on by AddHumanoidSkin and AdjustAppearance to find
				// body renderers.
				current_body_render.gameObject.name = "Body_LOD" + i;
			}
		}

		/// <summary>
		/// Sets vertex alpha to 0 for indices below _bodyVertexCount and 255 for the rest. Example:
		/// 1000 vertices with 800 body gives 0–799 alpha 0 and 800–999 alpha 255. Existing RGB is
		/// kept when the color array covers every vertex; otherwise a zeroed array is used.
		/// </summary>
		private static void SplitColorMesh(Mesh _mergedMesh, int _bodyVertexCount)
		{
			Color32[] colors;

			if (_mergedMesh.colors32 == null || _mergedMesh.colors32.Length < _mergedMesh.vertexCount)
			{
				colors = new Color32[_mergedMesh.vertexCount];
			}
			else
			{
				colors = _mergedMesh.colors32;
			}

			int bodyVertexCount = _bodyVertexCount;

			for (int i = 0, iMax = _mergedMesh.vertexCount; iMax > i; i++)
			{
				if (i < bodyVertexCount)
				{
					colors[i].a = 0;
				}
				else
				{
					colors[i].a = 255;
				}
			}

			// colors32 returns a copy, so the edited array must be assigned back to take effect.
			_mergedMesh.colors32 = colors;
		}

		void SetTinting(ICharacterAppearance _appearance, GameObject _go)
		{
			// Inactive children are included. The materials array holds the renderer's own
			// instances, so setting colors on them changes what it draws without assigning the
			// array back.
			Renderer[] target_renderers = _go.GetComponentsInChildren<Renderer>(true);

			foreach (Renderer renderer in target_renderers)
			{
				int matCount = renderer.materials.Length;
				var materials = renderer.materials;

				for (int i = 0; i < matCount; ++i)
				{
					Material mat = materials[i];

					// Only materials that expose both tint properties are changed; others are left
					// as they are.
					if (mat != null && mat.HasProperty("_Color0") && mat.HasProperty("_Color1"))
					{
						materials[i].SetColor("_Color0", _appearance.Color0);
						materials[i].SetColor("_Color1", _appearance.Color1);
					}
				}
			}
		}

		void ApplyAccessoire(ICharacterAppearance _appearance, HumanoidDef _def, GameObject _go, bool _receiveShadows)
		{
			// Nothing happens when no accessory resource was chosen.
			if (_appearance.HeadAccessoireResource != null)
			{
				AccessoryDef accessoireDef = _def.GetAccessoryDef();

				SolraDor.Debug.Profiling.Start("HumanoidFactory::ApplyAccessoire()", float.MaxValue);
				GameObject accessoire = GameObject.Instantiate(_appearance.HeadAccessoireResource.GetObject<GameObject>()) as GameObject;
				Renderer[] accessoireRenderers = accessoire.GetComponentsInChildren<Renderer>();

				for (int i = 0, imax = accessoireRenderers.Length; i < imax; ++i)
				{
					Renderer rend = accessoireRenderers[i];
					rend.receiveShadows = _receiveShadows;

					// With an accessory definition the material is remapped to its atlas page and
					// age. If that leaves it unchanged, rend.material creates a per-renderer
					// instance so later tinting does not affect the shared asset.
					Material res = accessoireDef == null ? rend.sharedMaterial : HumanoidFactoryHelpers.MaterialOverride(rend.sharedMaterial, accessoireDef.AtlasPage, accessoireDef.Age.Fix());
					rend.sharedMaterial = (res == rend.sharedMaterial) ? rend.material : res;
				}
				// The accessory sits at the Head node's local origin; if no Head node exists it
				// stays unparented where it was instantiated.
				Transform head = HumanoidFactoryHelpers.FindNodeRecursive(_go.transform, "Head");
				if (head != null)
				{
					accessoire.transform.parent = head;
					accessoire.transform.localPosition = Vector3.zero;
					accessoire.transform.localRotation = Quaternion.Euler(Vector3.zero);
				}
				// Probes are applied again so the newly added accessory renderers are included.
				ApplyLightProbes(_go);
				SolraDor.Debug.Profiling.Stop();
			}
		}

		/// <summary>
		/// Used on clones of cached templates: applies colors to every material, then the
		/// appearance's head material on renderers named Body_LOD.
		/// </summary>
		internal void AdjustAppearance(HumanoidDef _def, ICharacterAppearance _appearance, GameObject _goHumanoid)
		{
			if (_goHumanoid != null)
			{
				SolraDor.Debug.Profiling.Start("HumanoidFactory::AdjustAppearance()", float.MaxValue);

				Renderer[] renderers = _goHumanoid.GetComponentsInChildren<Renderer>(true);
				if (renderers != null)
				{
					for (int i = 0, imax = renderers.Length; i < imax; ++i)
					{
						Renderer render = renderers[i];
						bool bodyRenderer = false;

						int matCount = render.materials.Length;

						for (int j = 0; j < matCount; ++j)
						{
							Material mat = render.materials[j];

							if (mat != null && mat.HasProperty("_Color0") && mat.HasProperty("_Color1"))
							{
								mat.SetColor("_Color0", _appearance.Color0);
								mat.SetColor("_Color1", _appearance.Color1);
							}
						}

						if (render.gameObject.name.Contains("Body_LOD"))
						{
							bodyRenderer = true;
						}

						if (_appearance.HeadMaterials != null)
						{
							Material mat = _appearance.HeadMaterials.Material.AccessObject<Material>();
							if (mat != null)
							{
								Material override_head_mat = HumanoidFactoryHelpers.MaterialOverride(mat, _def.AtlasPage, _def.Age.Fix());
								if (override_head_mat != null && bodyRenderer)
								{
									// Non-Enemy atlas pages pass the face texture offsets through
									// a new property block, which replaces any block already on
									// the renderer. Enemy pages instead put the head material in
									// material slot 1.
									if (_def.AtlasPage != HumanoidDef.EAtlasPage.Enemy)
									{
										MaterialPropertyBlock propertyBlock = new MaterialPropertyBlock();
										propertyBlock.AddVector("_MainTex_Face", HumanoidFactoryHelpers.TextureOffset(override_head_mat, "_MainTex"));
										propertyBlock.AddVector("_BumpMap_Face", HumanoidFactoryHelpers.TextureOffset(override_head_mat, "_BumpMap"));
										propertyBlock.AddVector("_MaskTex_Face", HumanoidFactoryHelpers.TextureOffset(override_head_mat, "_MaskTex"));
										render.SetPropertyBlock(propertyBlock);
									}
									else
									{
										Material[] materials = render.sharedMaterials;
										// Slot 1 is replaced only when the renderer has more than
										// one material; the array is assigned back in either case.
										if (materials.Length > 1)
										{
											materials[1] = override_head_mat;
										}
										render.sharedMaterials = materials;
									}
								}
							}
						}
					}
				}
				SolraDor.Debug.Profiling.Stop();
			}
		}
		#endregion Private Methods

		#region Private Classes
		/// <summary>
		/// Holds a deactivated template and the animator controller taken off it while it is
		/// cached.
		/// </summary>
		private class PreloadCacheEntry
		{			
			public RuntimeAnimatorController Controller;
			public GameObject Go;

			public PreloadCacheEntry(RuntimeAnimatorController _controller, GameObject _go)
			{
				Controller = _controller;
				Go = _go;
			}
		}
		#endregion Private Classes
	}
}
