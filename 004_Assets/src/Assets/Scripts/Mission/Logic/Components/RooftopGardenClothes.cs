/*
 * Plays cloth animations on a rooftop garden's four sides when a character jumps in, jumps out or
 * assassinates there. On activation, each interaction locator whose position object is named Left,
 * Right, Front or Back (in any case) is mapped to a side index. Initialize separately finds the
 * four cloth animators under a root object and stores them by side. Each action looks up the side
 * of the given locator and calls the matching animator setter on that side's cloth, doing nothing
 * for unmapped locators. Initialize must run before any action, since the cloth slots start empty.
 */
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Entities;
using SharedBaseLib;
using SharedBaseLib.Core;
using SolraDor.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.Components
{
	public class RooftopGardenClothes : Component
	{
		public RooftopGardenClothes(IEntity _entity)
			: base(_entity)
		{
		}
		
		public override void OnActivate()
		{
			base.OnActivate();
			InitializeLocators();
		}

		public RooftopGarden Owner
		{
			get { return Engine.Helpers.Cast<RooftopGarden>(Entity); }
		}

		public override int Priority
		{
			get { return (int)LogicConstants.ComponentPriorities.RooftopgardenClothes; }
		}

		public void JumpIn(InteractionLocators.Locator _locator)
		{
			int side = GetSideByLocator(_locator);
			if (side != (int)ESide.Unknown)
			{
				m_clothes[side].Animator.SetRooftopGardenClothJumpIn();
			}
		}

		public void JumpOut(InteractionLocators.Locator _locator)
		{
			int side = GetSideByLocator(_locator);
			if (side != (int)ESide.Unknown)
			{
				m_clothes[side].Animator.SetRooftopGardenClothJumpOut();
			}
		}

		public void Assassinate(InteractionLocators.Locator _locator)
		{
			int side = GetSideByLocator(_locator);
			if (side != (int)ESide.Unknown)
			{
				m_clothes[side].Animator.SetRooftopGardenClothAssassinate();
			}
		}

		/// <summary>
		/// Locators missing from the map, including those with other names, return Unknown (5),
		/// which callers check before indexing the four-slot array.
		/// </summary>
		public int GetSideByLocator(InteractionLocators.Locator _locator)
		{
			int side;
			if (!m_locatorToSide.TryGetValue(_locator, out side))
			{
				side = (int)ESide.Unknown;
			}
			return side;
		}

		public void Initialize(GameObject _goClothRoot)
		{
			// Child names map to sides in a fixed order: 01 Right, 02 Back, 03 Left, 04 Front.
			m_clothes[(int)ESide.Right] = new Cloth(_goClothRoot.FindChildByName("RoofGarden_Cloth_01").GetComponent<Animator>());
			m_clothes[(int)ESide.Back] = new Cloth(_goClothRoot.FindChildByName("RoofGarden_Cloth_02").GetComponent<Animator>());
			m_clothes[(int)ESide.Left] = new Cloth(_goClothRoot.FindChildByName("RoofGarden_Cloth_03").GetComponent<Animator>());
			m_clothes[(int)ESide.Front] = new Cloth(_goClothRoot.FindChildByName("RoofGarden_Cloth_04").GetComponent<Animator>());
		}

		private class Cloth
		{
			public Cloth(Animator _animator)
			{
				Animator = _animator;
			}

			public Animator Animator { get; set; }
		}

		private void InitializeLocators()
		{
			var locators = Owner.InteractionLocators;
			for (int i=0; i<locators.Locators.Count; ++i)
			{
				var locator = locators.Locators[i];
				var name = locator.Position.name;
				var side = ESide.Unknown;
				if (string.Compare(name, "Left", true) == 0)
				{
					side = ESide.Left;
				}
				else if (string.Compare(name, "Right", true) == 0)
				{
					side = ESide.Right;
				}
				else if (string.Compare(name, "Front", true) == 0)
				{
					side = ESide.Front;
				}
				else if (string.Compare(name, "Back", true) == 0)
				{
					side = ESide.Back;
				}

				if (side != ESide.Unknown)
				{
					m_locatorToSide.Add(locator, (int)side);
				}
			}
		}

		/// <summary>
		/// Front through Right double as array indices. Count sizes the arrays, and Unknown lies
		/// past it as the no-side marker.
		/// </summary>
		public enum ESide
		{
			Front = 0,
			Back = 1,
			Left = 2,
			Right = 3,
			Count = 4,
			Unknown = 5
		}

		private Cloth[] m_clothes = new Cloth[(int)ESide.Count];

		/// <summary>
		/// Initial capacity of four, one entry per side.
		/// </summary>
		private BBDictionary<InteractionLocators.Locator, int> m_locatorToSide = new BBDictionary<InteractionLocators.Locator, int>((int)ESide.Count);

	}
}
