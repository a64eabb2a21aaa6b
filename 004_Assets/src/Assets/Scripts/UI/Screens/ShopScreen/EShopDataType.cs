/*
 * Shop data kinds with explicit values from zero to five, so the numbers stay fixed even if
 * entries are reordered.
 */
namespace Assets.Scripts.UI.Screens.ShopScreen
{
	public enum EShopDataType
	{
		Base = 0,
		Category = 1,
		Item = 2,
        DirectPurchasItem = 3,
        AdColony = 4,
        HappyHourBanner = 5
	}
}
