/*
 * UI model that carries only one InventoryElement for gear display.
 */
namespace Assets.Scripts.UI.MVC.Models.Assassin
{
  using AcierProtocol;
  using System.Diagnostics.CodeAnalysis;

  [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Instantiated by reflection in the app")]
  public class UIAssassinEquipmentGearModel :  UIModelBase
  {
    public InventoryElement InventoryElement { get; set; }
  }
}
