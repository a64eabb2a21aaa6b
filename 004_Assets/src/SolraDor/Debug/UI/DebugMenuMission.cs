/*
 * Builds an immediate-mode debug panel for missions that is redrawn on every GUI pass. OnOpen
 * caches the build definition and OnMenu draws everything, so OnOpen must run before OnMenu.
 * OnMenu first fills a mission list once from the local mission folder or from a URL, then draws
 * player-state cheats and mission controls. A typed mission code is checked against a pattern on
 * every pass. A valid code goes to the profile manager, and its asynchronous reply runs a second
 * network request before the mission loads. Most actions close the menu through the inherited
 * m_debugMenu once they have run.
 */
using System;
using System.Text.RegularExpressions;
using SolraDor.Utils;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.Definitions;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.CharacterPooling;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Mission.Interfaces;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Network;
using Assets.Scripts.Network.Missions;
using Assets.Scripts.Network.Missions.Mission.Serialization;
using System.Collections.Generic;
using SharedBaseLib.Core;
using SharedBaseLib.System;
using SolraDor.Helpers;
using UnityEngine;
using AcierProtocol;
using Assets.Scripts.UI.Network;


namespace SolraDor.Debug.UI
{
	public class DebugMenuMission : DebugMenuItem
	{
		private bool m_ShowPoolingStats;
		private bool m_ShowMissionInfo;
		/// <summary>
		/// Set by OnOpen and read throughout OnMenuMission, so drawing before OnOpen has run would
		/// dereference null.
		/// </summary>
		private BuildDefinition m_BuildDefinition;

		private Vector2 m_missionScrollPos = new Vector2();
		private Vector2 m_avatarScrollPos = new Vector2();
		private Vector2 m_hirelingScrollPos = new Vector2();

		/// <summary>
		/// Filled once by InitLocalMissionList. Both read paths leave it non-null, so the foreach
		/// in OnMenuMission can enumerate it without a check.
		/// </summary>
		private BBList<MissionDescExt> m_missionDescs;

		/// <summary>
		/// Expects eight underscore-separated parts after "G_". The Difficulty and Rank parts are
		/// one letter plus exactly one digit. Seed and Budget take one or more digits. The pattern
		/// is not anchored, so it can match inside longer text.
		/// </summary>
		public static Regex s_MissionCodeRegex = new Regex(@"G_(?<Era>(?:[A-Z]+[a-z]*)+)_(?<Region>(?:[A-Z]+[a-z,0-9]*)+)_(?<Mood>(?:[A-Z][a-z]+)+)_(?<Type>(?:[A-Z][a-z]+)+)_(?<Difficulty>D[0-9])_(?<Rank>R[0-9])_(?<Seed>S[0-9]+)_(?<Budget>B[0-9]+)", RegexOptions.CultureInvariant);
		/// <summary>
		/// Recomputed by MakeMissionNameSane on every pass and used to enable the Request button
		/// and pick the status label.
		/// </summary>
		private bool m_requestMissionTextValid;
		/// <summary>
		/// Guards InitLocalMissionList so the directory scan or URL fetch runs only on the first
		/// OnMenu call, not on every GUI pass.
		/// </summary>
		private bool m_localMissionListInitialized;

		private string m_playerFirstName = string.Empty;
		private string m_playerLastName = string.Empty;

		private bool m_isElite;
		private string[] m_playerFirstNames = {"Adamo", "Adriano", "Agnolo", "Agostino",
				"Alessio", "Ambrogio", "Amerigo", "Andrea", "Antonello",
				"Antonio", "Arnolfo", "Bartolo", "Bartolomeo", "Benvenuto",
				"Bernardo", "Bertoldo", "Borso", "Carlo", "Cesare",
				"Chiero", "Clemente", "Cosimo", "Cristofo", "Daniele",
				"Demetrio", "Domenico", "Donato", "Duccio", "Durante",
				"Emanuele", "Emilo", "Ercole", "Essandro", "Eugenio",
				"Federigo", "Felice", "Filippo", "Fiorentino", "Flavio",
				"Fonso", "Francesco", "Galeazzo", "Gasparo", "Gentile","Gherardo",
				"Giacomo", "Giorgio", "Giotto", "Giovanni", "Giovenale", "Girardus",
				"Girolamo", "Giuliano", "Giulio", "Giuseppe", "Gregorio",
				"Guarino", "Guido", "Guilio", "Ivo", "Jacopo","Leonardo",
				"Leone", "Leonello", "Lionello", "Lorenzo", "Luca", "Ludovico", "Luigi", "Marco",
				"Marsilio", "Martino", "Masolino", "Matteo", "Michele", "Niccolo",
				"Nichola", "Nicodemo", "Nicola", "Orcagna", "Ottavio", "Paganinus", "Pantaleo",
				"Paolo", "Petrus", "Pierandrea", "Piero", "Pietro",
				"Prospero", "Qurino", "Raffaele", "Riccardo", "Rido", "Santino",
				"Sigismondo", "Simone", "Sirus", "Stefano", "Taddeo",
				"Tomaso", "Turone", "Ugo", "Ugolino", "Ulisse", "Vitale",
				"Vitore", "Vittorio"};
		private string[] m_playerLastNames = {"Acerbi", "Acqua", "Airo", "Aldobrandi", "Arcimboldo", "Arongheri", "Baldovetti", 
				"Barbarigo", "Barberini", "Bellini", "Berardi", "Borghese", "Borromeo", "Bronzino",
				"Caito", "Campo", "Carafa", "Cavante", "Cellini", "Chigi", "Cino", "Coiro", "Contarini",
				"d' Este", "da Montefe", "da Vigo", "Damiani", "De Felice", "De Fiore",
				"De Luca", "de' Barbari", "de' Medici", "de' Rossi", "di Fini",
				"di Mercio", "Donati", "Donato", "Drago", "Ermacora",
				"Falco", "Farina", "Farnese", "Farro", "Fausti", "Fava", "Favero",
				"Fernese", "Ferrara", "Ferro", "Fontana", "Fonte", "Foscari",
				"Gaspari", "Ghiberti", "Gismondi", "Gonzaga", "Gritti",
				"Lagorio", "Landi", "Landolfi", "Lazzari", "Loredan", "Lupo",
				"Maestri", "Malatesta", "Mantovani", "Marchetti", "Mattei",
				"Mazza", "Milani", "Monigo", "Montagna", "Montana",
				"Monte", "Nazario", "Notario", "Orsini", "Orsini", "Padovan",
				"Palladino", "Pamphili", "Parrino", "Ravenna", "Rinaldi", "Rosa",
				"Rosso", "Sacco", "Santini", "Sarno", "Savoy", "Scarpa", "Sforza",
				"Silvestri", "Taranto", "Todaro", "Uberti", "Valenti", "Varano",
				"Vasari", "Veneziano", "Ventura", "Vico", "Vigo", "Visconti",
				"Vitali", "Zangari", "Zino"};


		private string m_requestMissionText = "G_It_Mo_Da_PaRa_D0_R0_S8008_B0030";
		public override string GetName()
		{
			return "Mission";
		}

		public override void OnMenu()
		{
			// Runs before any drawing so that m_missionDescs exists when OnMenuMission enumerates
			// it.
			InitLocalMissionList();
			GUILayout.BeginVertical();
			OnMenuPlayerStatus();
			OnMenuMission();		
			GUILayout.EndVertical();
		}

		private void OnMenuPlayerStatus()
		{
			GUILayout.BeginHorizontal();

			// The notoriety controls are drawn only while a player entity exists. The box on the
			// right is drawn in every case.
			PlayerCharacter currentPlayer = LogicMain.PlayerEntity;
			if (currentPlayer != null)
			{
				GUILayout.BeginVertical("box");
				GUILayout.Label("Notoriety:" + UiMain.Instance.LogicInterface.PlayerNotoriety);

				if (GUILayout.Button("Anonymous"))
				{
					// The three buttons write 0, 0.5 and 1 straight into the player's
					// conspicuous-notoriety stat. The label above shows the value read back
					// through the UI logic interface.
					currentPlayer.EntityStats.Set_float(EStatType.Character_Conspicuous_Notoriety, 0.0f);
				}

				if (GUILayout.Button("Alerted"))
				{
					currentPlayer.EntityStats.Set_float(EStatType.Character_Conspicuous_Notoriety, 0.5f);
				}

				if (GUILayout.Button("Exposed"))
				{
					currentPlayer.EntityStats.Set_float(EStatType.Character_Conspicuous_Notoriety, 1.0f);
				}

				// These toggles write static flags on PlayerAlertLevel, so the cheats stay in
				// effect after the menu closes.
				PlayerAlertLevel.s_cheatNoNotoriety = GUILayout.Toggle(PlayerAlertLevel.s_cheatNoNotoriety, "No Range Notoriety");
				PlayerAlertLevel.s_cheatNoDecreaseNotorietyIfUnseen = GUILayout.Toggle(PlayerAlertLevel.s_cheatNoDecreaseNotorietyIfUnseen, "No decrease notoriety if unseen");
				GUILayout.EndVertical();
			}

			GUILayout.BeginVertical("box");
			Main.ShowConfidentialWarning = GUILayout.Toggle(Main.ShowConfidentialWarning, "Display confidentiality warning");
			Main.OverwriteAnimusMissionLock = GUILayout.Toggle(Main.OverwriteAnimusMissionLock, "Overwrite Animus Mission Lock");
			OnMenuToggleMissionInfoGUI();
			OnMenuToggleShowPoolingStats();
			GUILayout.EndVertical();

			GUILayout.EndHorizontal();
		}

		public override void OnOpen()
		{
			m_BuildDefinition = Main.Instance.BuildDefinition;
		}

		private void InitLocalMissionList()
		{
			if (m_localMissionListInitialized)
				return;
			string currentPath = Main.Instance.BaseURL.Replace("file://", string.Empty);
			currentPath = System.IO.Path.Combine(currentPath, "Missions");
			currentPath = GameFolders.FixSlashes(currentPath, false);
			// The macOS editor, iOS and Android get the list through the URL-based reader. Every
			// other platform scans the file system directly.
			if (Application.platform == RuntimePlatform.OSXEditor ||
					Application.platform == RuntimePlatform.IPhonePlayer ||
					Application.platform == RuntimePlatform.Android)
			{
				ReadMissionsServer(currentPath);
			}
			else
			{
				ReadMissionsLocal(currentPath);
			}
			// Set even when reading failed and the list is empty, so a failure is not retried on
			// later passes.
			m_localMissionListInitialized = true;
		}

		private void ReadMissionsServer(string _uri)
		{
			// Falls back to an empty list when the URL reader returns null.
			m_missionDescs = MissionDescExt.CreateMissionListUrl(_uri);
			if (m_missionDescs == null)
			{
				m_missionDescs = new BBList<MissionDescExt>();
			}
		}

		private void ReadMissionsLocal(string _path)
		{
			try
			{

				if (System.IO.Directory.Exists(_path))
				{
					// Collects every .bin file under the folder, including subfolders, and copies
					// the paths into a List for CreateMissionListLocal.
					string[] missionPaths = System.IO.Directory.GetFiles(_path, "*.bin", System.IO.SearchOption.AllDirectories);
					List<String> uniqueMissionPaths = new List<string>();
					uniqueMissionPaths.AddRange(missionPaths);

					m_missionDescs = MissionDescExt.CreateMissionListLocal(null, uniqueMissionPaths);
				}
			}
			catch (System.IO.DirectoryNotFoundException)
			{
				// Mission files not found!
			}
			catch
			{
			}
			finally
			{
				if (m_missionDescs == null)
				{
					m_missionDescs = new BBList<MissionDescExt>();
				}
			}
		}

		public override void OnApply()
		{
		}

		InteractableObject GetFirstChallengeLootChest()
		{
			// Walks the current phase's entries in order and looks only at loot objectives. It
			// returns the first challenge chest any of them reports, or null when none has one.
			BBList<IMissionBase> missionEntries = MissionManager.Instance.Phase.MissionEntries;

			for (int i = 0; i < missionEntries.Count; ++i)
			{
				ObjectiveLoot objective = missionEntries[i] as ObjectiveLoot;
				if (objective == null)
				{
					continue;
				}

				// Filled by reference in the call below and then dropped, since only the chest is
				// needed here.
				MissionGoalLoot challengeData = null;
				InteractableObject challengeChest = objective.GetChallengeLootChest(ref challengeData);
				if (challengeChest != null)
				{
					return challengeChest;
				}
			}

			return null;
		}

		private void OnMenuMission()
		{
			GUILayout.BeginHorizontal();

			// Avatar Selection
			GUILayout.BeginVertical();

			GUILayout.BeginHorizontal();
			GUILayout.BeginVertical("box");
			GUILayout.Label(string.Format("Avatar: {0}",m_BuildDefinition.Avatar));
			m_avatarScrollPos = GUILayout.BeginScrollView(m_avatarScrollPos);
			foreach (AvatarData.AvatarType avatarType in SolraDor.Utils.Singleton<AvatarData>.Instance.PlayerTypes)
			{
				String avatarDefName = avatarType.Definition.Name;
				if (GUILayout.Button(avatarDefName, GUILayout.MinHeight(20f)))
				{
					// AvatarFixed is cleared before the name is written and set again afterwards,
					// which leaves the new selection marked as fixed. HasUsedDebugAvatarSelection
					// records that the choice came from this menu.
					m_BuildDefinition.AvatarFixed = false;
					m_BuildDefinition.Avatar = avatarDefName;
					m_BuildDefinition.AvatarFixed = true;
					m_BuildDefinition.HasUsedDebugAvatarSelection = true;

				}
			}
			GUILayout.EndScrollView();
			GUILayout.EndVertical();
			
			GUILayout.BeginVertical("box");
			GUILayout.Label(string.Format("Hireling: {0}", m_BuildDefinition.Hireling));
			m_hirelingScrollPos = GUILayout.BeginScrollView(m_hirelingScrollPos);
			foreach (AvatarData.AvatarType hirelingType in SolraDor.Utils.Singleton<AvatarData>.Instance.HirelingTypes)
			{
				String hirelingName = hirelingType.Definition.Name;
				if (GUILayout.Button(hirelingName, GUILayout.MinHeight(20f)))
				{
					// Uses the same clear, write, re-fix order as the avatar buttons, but for the
					// hireling name.
					m_BuildDefinition.AvatarFixed = false;
					m_BuildDefinition.Hireling = hirelingName;
					m_BuildDefinition.AvatarFixed = true;
					m_BuildDefinition.HasUsedDebugAvatarSelection = true;

				}
			}
			GUILayout.EndScrollView();
			GUILayout.EndVertical();
			GUILayout.EndHorizontal();

			GUILayout.EndVertical();

			GUILayout.BeginVertical("box");

			// Chest teleport, kill and instant-complete need a live player entity. Restart, save,
			// animus and request are drawn in every case.
			if (LogicMain.PlayerEntity != null)
			{
				InteractableObject recommendedLootChest = GetFirstChallengeLootChest();
				if (recommendedLootChest != null)
				{
					if (GUILayout.Button("Move Player to chest"))
					{
						NavMeshPath path;

						// Asks SpawnHelper for a walkable position near the chest on the walkable
						// navmesh layers, so the player lands on the mesh rather than inside the
						// chest.
						Vector3 spawnpos = SpawnHelper.ComputeSpawnPos(recommendedLootChest.Position,
								Quaternion.LookRotation(recommendedLootChest.Position),
								1.0f, 0.0f,
								NavMeshLayers.WalkableLayerMaskPreset,
								false, out path);

						// The agent's simulated position is set and the agent is then warped to
						// the same point, so the agent and its transform agree on the new
						// location.
						LogicMain.PlayerEntity.UnityComponentCache.AnimationController.Agent.nextPosition = spawnpos;
						LogicMain.PlayerEntity.UnityComponentCache.AnimationController.Agent.Warp(spawnpos);

						m_debugMenu.CloseDebugMenu();
					}
				}
				// Hidden once the player is dead, so Die is not called twice.
				if (!PlayerHelper.IsDead)
				{
					if (GUILayout.Button("Kill player"))
					{
						PlayerHelper.Die();
						m_debugMenu.CloseDebugMenu();
					}
				}
				// Shown only while the mission state is not yet Success. Pressing it sets that
				// state directly.
				if (MissionManager.Instance.MissionState != global::Mission.EMissionState.Success)
				{
					if (GUILayout.Button("Instant complete mission"))
					{
						MissionManager.Instance.MissionState = global::Mission.EMissionState.Success;
						m_debugMenu.CloseDebugMenu();
					}
				}
			}

			if (GUILayout.Button("Restart mission"))
			{
				// Clears the UI screen stack before reloading, so screens from the current run are
				// not left on the stack over the reloaded scene.
				Singleton<Assets.Scripts.UI.ScreenManager.UIScreenManager>.Instance.ClearStack(null);
				Main.Instance.SwitchScene(Main.Instance.SceneLoader.CurrentMissionDescription.MissionUrl, true);
				m_debugMenu.CloseDebugMenu();
			}

			// Saving is offered only outside the animus. It writes the loaded mission node as a
			// binary file.
			if (!Main.Instance.SceneLoader.InAnimus)
			{
				if (GUILayout.Button("Save mission locally"))
				{
					// Creates Documents and then Missions under the saved-data path step by step,
					// so the write below has an existing folder. The file is named after the
					// current mission object with a .bin extension.
					string path = System.IO.Path.Combine(Main.LoadSavedDataPath(), "Documents");
					if (!System.IO.Directory.Exists(path))
					{
						System.IO.Directory.CreateDirectory(path);
					}

					path = System.IO.Path.Combine(path, "Missions");
					if (!System.IO.Directory.Exists(path))
					{
						System.IO.Directory.CreateDirectory(path);
					}

					path = System.IO.Path.Combine(path, MissionManager.Instance.MissionMain.name + ".bin");
					MissionSerializer.WriteBinaryFile(path, Main.Instance.SceneLoader.LoadedMissionData.MissionNode);
				}
			}

			if (GUILayout.Button("Go to animus"))
			{
				// Purges the UI manager and turns profile updates back on before loading the
				// animus mission.
				Singleton<Assets.Scripts.UI.ScreenManager.UIScreenManager>.Instance.PurgeManager();
				Singleton<Assets.Scripts.UI.State.StateManager>.Instance.ProfileManager.EnableUpdates = true;

				Main.Instance.LoadMission(BuildDefinition.AnimusMission, null, false);
				m_debugMenu.CloseDebugMenu();
			}

			// RequestMission
			GUILayout.BeginHorizontal();
			GUILayout.Label("Request mission:", GUILayout.MaxWidth(120f));
			// The typed text is sanitised on the same pass. When it matches, it is replaced by the
			// rebuilt code, so stray characters around a valid code disappear as soon as they are
			// typed.
			m_requestMissionText = GUILayout.TextField(m_requestMissionText);
			MakeMissionNameSane();
			m_isElite = GUILayout.Toggle(m_isElite, "elite?", GUILayout.Width(60f));
			// The Request button is greyed out while the text does not match. GUI.enabled is
			// restored right after, so later controls stay usable.
			GUI.enabled = m_requestMissionTextValid;
			if (GUILayout.Button("Request", GUILayout.MaxWidth(70f)))
			{
				SwitchSceneDebug(m_requestMissionText, false, m_isElite);
				m_debugMenu.CloseDebugMenu();
			}
			GUI.enabled = true;

			// Fetch is enabled only when a mission is running. It copies that mission's object
			// name into the field, and the next pass validates it.
			GUI.enabled = MissionManager.IsAvailable && MissionManager.Instance.MissionMain != null;
			if (GUILayout.Button("Fetch", GUILayout.MaxWidth(70f)))
			{
				m_requestMissionText = MissionManager.Instance.MissionMain.name;
			}
			GUI.enabled = true;

			GUILayout.EndHorizontal();
			GUILayout.Label(m_requestMissionTextValid ? "<i>Entered mission name is valid.</i>" : "<i>The entered mission text is <b>NOT valid</b>!!!</i>");

			GUILayout.BeginHorizontal();
			Main.Instance.BuildDefinition.ShowBaseName = GUILayout.Toggle(Main.Instance.BuildDefinition.ShowBaseName, "Show Base Name", GUILayout.MaxWidth(400f));
			GUILayout.EndHorizontal();

			GUILayout.Label("Select mission:");
			m_missionScrollPos = GUILayout.BeginScrollView(m_missionScrollPos);

			// Each row is one horizontal box holding three label-styled buttons, and a click on
			// any of them selects that mission.
			foreach (MissionDescExt desc in m_missionDescs)
			{
				GUILayout.BeginHorizontal("Button");
				bool pressed = false;
				pressed = GUILayout.Button(desc.Name, "Label", GUILayout.Width(300));
				// Each Button call comes before the || so that all three buttons are drawn on
				// every pass. Writing pressed || Button(...) would skip the later buttons once one
				// was pressed, and the control list would then differ between IMGUI's layout and
				// event passes.
				pressed = GUILayout.Button(desc.MissionUrl, "Label", GUILayout.Width(300)) || pressed;
				pressed = GUILayout.Button(String.Empty, "Label") || pressed;
				if (pressed)
				{
					// Saves the profile date, clears mission metadata and purges the UI before
					// switching to the chosen mission URL.
					Singleton<Assets.Scripts.UI.State.StateManager>.Instance.ProfileManager.SaveLastProfileDateBeforeMission();
					Assets.Scripts.Mission.Mission.MissionMetaDataManager.Instance.Clear(true);
					Singleton<Assets.Scripts.UI.ScreenManager.UIScreenManager>.Instance.PurgeManager();
					Main.Instance.SwitchScene(desc.MissionUrl, false);
					m_debugMenu.CloseDebugMenu();
				}
				GUILayout.EndHorizontal();

			}

			GUILayout.EndScrollView();

			GUILayout.EndVertical();
			GUILayout.EndHorizontal();
		}

		private void MakeMissionNameSane()
		{
			// The rebuilt string joins the eight captured groups with the same literal separators
			// the pattern requires, so it equals the matched span. For example,
			// "xG_It_Mo_Da_PaRa_D0_R0_S8008_B0030y" becomes "G_It_Mo_Da_PaRa_D0_R0_S8008_B0030".
			// Text that does not match is left as typed and only marked invalid.
			Match m = s_MissionCodeRegex.Match(m_requestMissionText);

			m_requestMissionTextValid = m.Success;
			if (m_requestMissionTextValid)
			{
				m_requestMissionText = String.Format("G_{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}",
						m.Groups["Era"].Value,
						m.Groups["Region"].Value,
						m.Groups["Mood"].Value,
						m.Groups["Type"].Value,
						m.Groups["Difficulty"].Value,
						m.Groups["Rank"].Value,
						m.Groups["Seed"].Value,
						m.Groups["Budget"].Value);
			}
		}

		public void SwitchSceneDebug(string _requestMissionText, bool _isQuickRestart, bool _isElite)
		{
			// Sends the code and elite flag to the profile manager. The reply arrives later in
			// LoadMissionFromServerDebug.
			Singleton<Assets.Scripts.UI.State.StateManager>.Instance.ProfileManager.GetMissionByName(_requestMissionText, _isElite, LoadMissionFromServerDebug, null);
		}


		private static void LoadMissionFromServerDebug(IAsyncResult _result )
		{
			// Assumes the async result carries a CheatResponse and reads it without a null check.
			Assets.Scripts.Network.IAsyncDataResult<CheatResponse> result = _result as Assets.Scripts.Network.IAsyncDataResult<CheatResponse>;
			CheatResponse response = result.Result();

			// The returned mission id is wrapped in a protocol Mission and stored as the selected
			// contract mission, so later steps see it as the chosen mission.
			string missionId = response.missionToken.missionId;
			AcierProtocol.Mission mission = new AcierProtocol.Mission();
			mission.id = missionId;

			Singleton<Assets.Scripts.UI.State.StateManager>.Instance.MissionSelectionManager.SubMenuType = Assets.Scripts.UI.State.MissionManager.MissionSelectionManager.EMissionMenu.ContractMissions;
			Singleton<Assets.Scripts.UI.State.StateManager>.Instance.MissionSelectionManager.ContractMission = mission;
			
			// The hireling, assassin, ticket and token are stored on the profile manager before
			// the mission-info request below, which receives the same ids. The campaign id is sent
			// as an empty string.
			string hirelingId = response.missionToken.hirelingId;
			Singleton<Assets.Scripts.UI.State.StateManager>.Instance.ProfileManager.LastSelectedHirelingId = hirelingId;
			string assassinId = response.missionToken.assassinId;
			Singleton<Assets.Scripts.UI.State.StateManager>.Instance.ProfileManager.SelectedAssassin = assassinId;
			string campaignId = String.Empty;
			Singleton<Assets.Scripts.UI.State.StateManager>.Instance.ProfileManager.MissionTicket = response.param2;
			Singleton<Assets.Scripts.UI.State.StateManager>.Instance.ProfileManager.MissionToken = response.missionToken;
			int rank = response.missionToken.rank;

			// The first delegate issues GetMissionInfo through the network adaptor. The second
			// runs when that request completes and loads the mission file with the returned goals
			// and the token's elite flag.
			UINetworkAdaptor.NetworkRequest(delegate(AsyncCallback _asyncResult)
			{
				Singleton<Assets.Scripts.UI.State.StateManager>.Instance.ProfileManager.GetMissionInfo(missionId, assassinId, hirelingId, campaignId, rank, _asyncResult, null);
			}, null, delegate(IAsyncResult _ar)
			{
				Singleton<Assets.Scripts.UI.State.StateManager>.Instance.ProfileManager.SaveLastProfileDateBeforeMission();
				Singleton<Assets.Scripts.UI.ScreenManager.UIScreenManager>.Instance.PurgeManager();

				AcierProtocol.GetMissionInfoResponse profile = ((Assets.Scripts.Network.IAsyncDataResult<AcierProtocol.GetMissionInfoResponse>)_ar).Result();
				
				Main.Instance.LoadMission(response.missionFile, profile.missionGoals, response.missionToken.eliteMission);
			});
		}

		private void OnMenuToggleMissionInfoGUI()
		{
			// Forces GUI.enabled back on so a disabled state left by earlier controls does not
			// grey this toggle out. The toggle below writes through a local variable that is
			// copied back into the field.
			GUI.enabled = true;

			bool visible = m_ShowMissionInfo;
			Toggle(ref visible, "Show Mission Info");
			m_ShowMissionInfo = visible;
		}

		private void OnMenuToggleShowPoolingStats()
		{
			// Same pattern as the mission-info toggle, applied to the pooling-stats flag.
			GUI.enabled = true;

			bool visible = m_ShowPoolingStats;
			Toggle(ref visible, "Show Pooling Stats");
			m_ShowPoolingStats = visible;
		}

		private string FormatStatsSection(string _name, CharacterStatsSection _section)
		{
			// Produces a block with the section name and five counters, each on its own indented
			// line. The block ends with a blank line, so consecutive sections stay visually
			// separate.
			return string.Format(
					" Section [{0}]:\n  Total    : {1}\n  Local    : {2}\n  Forced   : {3}\n  InFrustum: {4}\n  Drawn    : {5}\n\n",
					_name, _section.Total, _section.Local, _section.Forced, _section.InFrustum, _section.Drawn);
		}

		public void OnGUI()
		{
		}
	}
}
