using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Unity IAP store listener. controller stays null until OnInitialized has run.
/// </summary>
public class IAPmanager : MonoBehaviour, IStoreListener
{
    IStoreController controller;//these will be mostly automatically set up
    IExtensionProvider extensions;

    void Start ()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance()); 
        // this sets up available products
        builder.AddProduct("no_ads", ProductType.NonConsumable, 
            new IDs() { { "no_ads_google", GooglePlay.Name }
        });

        UnityPurchasing.Initialize(this, builder); //ties file to our store listener and triggers initialization
	}

    //methods IStoreListener needs to implement are:
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        this.extensions = extensions;
    }

    public void OnInitializeFailed ( InitializationFailureReason error )
    {

    }

    //methods made by us to be called by buttons
    public void OnPurchaseClicked(string productId)
    {
        // Requires that initialization has finished, since controller is set only in
        // OnInitialized.
        controller.InitiatePurchase(productId);
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)//form purchases completed and validated by the store
    { //gives the id that was purchased
        //give product
        Debug.Log("process purchase here");
        // Any processed purchase sets NoAds, because "no_ads" is the only product registered.
        PlayerVals.current.NoAds = true;
        GameIO.Save();
        // Complete tells the store the product has been delivered, so this purchase is not sent
        // again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed ( Product i, PurchaseFailureReason p )
    {

    }
}
