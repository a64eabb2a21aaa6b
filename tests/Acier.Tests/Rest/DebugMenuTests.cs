using System;
using System.Linq;
using AcierProtocol;
using Assets.Scripts.UI.State;
using SolraDor.Debug.UI;
using Xunit;

namespace Acier.Tests.Rest
{
	public class DebugMenuTests : GameLogin
	{
		private static long SoftCurrency()
		{
			// The amounts of every SoftCurrency entry are summed, since the profile may hold more
			// than one.
			return StateManager.Instance.ProfileManager.Profile.resources.resources.Where(r => r.type == EResourceType.SoftCurrency).Sum(r => r.amount);
		}

		[Fact]
		public void TheCheatMenusResourceRequestReachesTheServerAndShowsInTheProfile()
		{
			Login();
			DebugMenu menu = DebugMenu.Create(Main.transform);
			var cheats = menu.Register<DebugMenuPlayerProfile>();
			menu.OpenDebugMenu();
			long before = SoftCurrency();
			// What the menu's fields hold once SoftCurrency is picked and +500 pressed (the GUI stand-in takes no input).
			typeof(DebugMenuPlayerProfile).GetField("m_selectedResourceIndex", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(cheats, Array.IndexOf(Enum.GetNames(typeof(EResourceType)), "SoftCurrency"));
			typeof(DebugMenuPlayerProfile).GetField("m_resource", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(cheats, 500);
			menu.CloseDebugMenu();
			// Pump waits for the server's answer to change the profile: the old amount plus 500.
			Assert.True(Pump(() => SoftCurrency() == before + 500));
		}
	}
}
