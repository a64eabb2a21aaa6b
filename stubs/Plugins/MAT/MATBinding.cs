// Stands in for the MAT (MobileAppTracking) SDK: no tracking here, so measurements go nowhere.
namespace MATSDK
{
	public class MATItem
	{
		public string name;
		public int? quantity;
		public double? unitPrice;
		public double? revenue;
		public string attribute1;
		public string attribute2;
		public string attribute3;

		public MATItem(string name)
		{
			this.name = name;
		}
	}

	public class MATEvent
	{
		public string name;
		public double? revenue;
		public string currencyCode;
		public MATItem[] eventItems;

		public MATEvent(string name)
		{
			this.name = name;
		}
	}

	public static class MATBinding
	{
		public static void Init(string advertiserId, string conversionKey)
		{
		}

		public static void SetDeviceId(string deviceId)
		{
		}

		public static void SetUserId(string userId)
		{
		}

		public static void SetGoogleAdvertisingId(string advertisingId, bool isLATEnabled)
		{
		}

		public static void MeasureSession()
		{
		}

		public static void MeasureEvent(MATEvent matEvent)
		{
		}
	}
}
