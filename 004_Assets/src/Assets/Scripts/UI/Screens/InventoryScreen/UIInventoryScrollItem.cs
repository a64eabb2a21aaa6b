/*
 * A Unity component that only stores an integer Index set by other code.
 */
using UnityEngine;
namespace Assets.Scripts.UI.Screens.InventoryScreen
{
	public class UIInventoryScrollItem : MonoBehaviour
	{
		public int Index { get; set; }
	}
}
