/*
 * Sends install, session, purchase and tutorial events to the MAT SDK. All of this sits behind
 * IsMATAvailable, which as shown returns false, so every entry point returns at its guard.
 */
using UnityEngine;
using MATSDK;
using Assets.Scripts.Native;
using Assets.Scripts.UI.State;

public class MATManager : MonoBehaviour
{

    private const string mkADVERTISER_ID = "YOUR_ADVERTISER_ID";
    private const string mkCONVERSATION_KEY = "YOUR_CONVERSION_KEY";

    private const string mkMATInstallKey = "MATInstall";

    /// <summary>
    /// When enabled, this runs once with the object kept across scene loads. It sets the ids before
    /// the first MeasureSession call so that the session is attributed to them.
    /// </summary>
    private void Awake()
    {
        if (!IsMATAvailable)
            return;

        DontDestroyOnLoad(this);

        MATBinding.Init(mkADVERTISER_ID, mkCONVERSATION_KEY);
        MATBinding.SetDeviceId(NativeTools.DeviceUniqueId);
        MATBinding.SetUserId(StateManager.Instance.ProfileManager.Profile.id);
        MATBinding.SetGoogleAdvertisingId(NativeTools.AdvertisingID, NativeTools.IsLimitAdTrackingEnabled);
        MATBinding.MeasureSession();
    }

    private void OnApplicationPause(bool isPaused)
    {
        // Runs only on resume (`isPaused` false), so each return to the app counts as a new
        // session.
        if (IsMATAvailable && !isPaused)
            MATBinding.MeasureSession();
    }

    public static bool IsMATAvailable
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Logs a single-item purchase with quantity 1, so the item revenue equals `rawPrice`. The item
    /// attributes carry the advertising id, the transaction id and the currency.
    /// </summary>
    public static void LogPurchase(string productID, string vallaraTransactionId, float rawPrice, string currency = "USD")
    {
        if (!IsMATAvailable)
            return;

        var item = new MATItem(productID);
        item.unitPrice = rawPrice;
        item.quantity = 1;
        item.revenue = item.unitPrice * item.quantity;
        item.attribute1 = NativeTools.AdvertisingID;
        item.attribute2 = vallaraTransactionId;
        item.attribute3 = currency;

        var eventItems = new MATItem[1] { item };

        var eventData = new MATEvent("Purchase");
        eventData.eventItems = eventItems;
        eventData.revenue = rawPrice;
        eventData.currencyCode = currency;
        
        MATBinding.MeasureEvent(eventData);
    }

    public static void LogCompletedTutorial()
    {
        if (!IsMATAvailable)
            return;

        var eventData = new MATEvent("Completed Tutorial");
        MATBinding.MeasureEvent(eventData);
    }
}
