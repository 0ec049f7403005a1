using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace CompleteProject
{
    // Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
    public class Purchaser : MonoBehaviour, IStoreListener
    {
        const string cons_ruby_220 = "ruby_220";
        const string cons_ruby_500 = "ruby_500";
        const string cons_ruby_1200 = "ruby_1200";
        const string cons_ruby_2500 = "ruby_2500";
        const string cons_ruby_5200 = "ruby_5200";
        const string cons_ruby_11000 = "ruby_11000";
        const string cons_ruby_23000 = "ruby_23000";
        const string cons_ruby_50000 = "ruby_50000";
        const string cons_push_attack = "push_attack";
        const string cons_auto_attack_max = "auto_attack_max";
        const string cons_hero_legacy = "hero_legacy";
        const string cons_newyear_pack = "newyear_pack_";
        const string cons_newbie_pack = "newbie_pack";
        const string cons_vet_pack = "vet_pack";
        // Product identifiers for all products capable of being purchased: 
        // "convenience" general identifiers for use with Purchasing, and their store-specific identifier 
        // counterparts for use with and outside of Unity Purchasing. Define store-specific identifiers 
        // also on each platform's publisher dashboard (iTunes Connect, Google Play Developer Console, etc.)

        // General product identifiers for the consumable, non-consumable, and subscription products.
        // Use these handles in the code to reference which product to purchase. Also use these values 
        // when defining the Product Identifiers on the store. Except, for illustration purposes, the 
        // kProductIDSubscription - it has custom Apple and Google identifiers. We declare their store-
        // specific mapping to Unity Purchasing's AddProduct, below.
        public static string kProductIDConsumable = "consumable";
        public static string kProductIDNonConsumable = "nonconsumable";
        public static string kProductIDSubscription = "subscription";

        // Apple App Store-specific product identifier for the subscription product.
        private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";

        // Google Play Store-specific product identifier subscription product.
        private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

        // Store-specific identifiers
        public static string kProductID_ruby_220 = cons_ruby_220;
        public static string kProductID_ruby_500 = cons_ruby_500;
        public static string kProductID_ruby_1200 = cons_ruby_1200;
        public static string kProductID_ruby_2500 = cons_ruby_2500;
        public static string kProductID_ruby_5200 = cons_ruby_5200;
        public static string kProductID_ruby_11000 = cons_ruby_11000;
        public static string kProductID_ruby_23000 = cons_ruby_23000;
        public static string kProductID_ruby_50000 = cons_ruby_50000;
        public static string kProductID_push_attack = cons_push_attack;
        public static string kProductID_auto_attack_max = cons_auto_attack_max;
        public static string kProductID_hero_legacy = cons_hero_legacy;
        public static string kProductID_newyear_pack_1 = cons_newyear_pack + "1";
        public static string kProductID_newyear_pack_2 = cons_newyear_pack + "2";
        public static string kProductID_newyear_pack_3 = cons_newyear_pack + "3";
        public static string kProductID_newbie_pack = cons_newbie_pack;
        public static string kProductID_vet_pack = cons_vet_pack;

        private static IStoreController m_StoreController;          // The Unity Purchasing system.
        private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

        void Awake()
        {
        }

        void Start()
        {
            // If we haven't set up the Unity Purchasing reference
            if (m_StoreController == null)
            {
                // Begin to configure our connection to Purchasing
                InitializePurchasing();
            }
        }

        public void InitializePurchasing()
        {
            // If we have already connected to Purchasing ...
            if (IsInitialized())
            {
                // ... we are done here.
                return;
            }

            // Create a builder, first passing in a suite of Unity provided stores.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            // Add a product to sell / restore by way of its identifier, associating the general identifier
            // with its store-specific identifiers.
            builder.AddProduct(kProductIDConsumable, ProductType.Consumable);
            builder.AddProduct(kProductID_ruby_220, ProductType.Consumable);
            builder.AddProduct(kProductID_ruby_500, ProductType.Consumable);
            builder.AddProduct(kProductID_ruby_1200, ProductType.Consumable);
            builder.AddProduct(kProductID_ruby_2500, ProductType.Consumable);
            builder.AddProduct(kProductID_ruby_5200, ProductType.Consumable);
            builder.AddProduct(kProductID_ruby_11000, ProductType.Consumable);
            builder.AddProduct(kProductID_ruby_23000, ProductType.Consumable);
            builder.AddProduct(kProductID_ruby_50000, ProductType.Consumable);
            builder.AddProduct(kProductID_push_attack, ProductType.Consumable);
            builder.AddProduct(kProductID_auto_attack_max, ProductType.Consumable);
            builder.AddProduct(kProductID_hero_legacy, ProductType.Consumable);
            builder.AddProduct(kProductID_newyear_pack_1, ProductType.Consumable);
            builder.AddProduct(kProductID_newyear_pack_2, ProductType.Consumable);
            builder.AddProduct(kProductID_newyear_pack_3, ProductType.Consumable);
            builder.AddProduct(kProductID_newbie_pack, ProductType.Consumable);
            builder.AddProduct(kProductID_vet_pack, ProductType.Consumable);
            builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable);
            builder.AddProduct(kProductIDSubscription, ProductType.Subscription, new IDs() {
                { kProductNameAppleSubscription, AppleAppStore.Name },
                { kProductNameGooglePlaySubscription, GooglePlay.Name },
            });

            // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
            // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
        }

        private bool IsInitialized()
        {
            // Only say we are initialized if both the Purchasing references are set.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        public void BuyConsumable()
        {
            // Buy the consumable product using its general identifier. Expect a response either 
            // through ProcessPurchase or OnPurchaseFailed asynchronously.
            BuyProductID(kProductIDConsumable);
        }
        public void Buy_ruby_220()
        {
            BuyProductID(kProductID_ruby_220);
        }
        public void Buy_ruby_500()
        {
            BuyProductID(kProductID_ruby_500);
        }
        public void Buy_ruby_1200()
        {
            BuyProductID(kProductID_ruby_1200);
        }
        public void Buy_ruby_2500()
        {
            BuyProductID(kProductID_ruby_2500);
        }
        public void Buy_ruby_5200()
        {
            BuyProductID(kProductID_ruby_5200);
        }
        public void Buy_ruby_11000()
        {
            BuyProductID(kProductID_ruby_11000);
        }
        public void Buy_ruby_23000()
        {
            BuyProductID(kProductID_ruby_23000);
        }
        public void Buy_ruby_50000()
        {
            BuyProductID(kProductID_ruby_50000);
        }

        public void Buy_push_attack()
        {
            BuyProductID(kProductID_push_attack);
        }
        public void Buy_auto_attack_max()
        {
            BuyProductID(kProductID_auto_attack_max);
        }
        public void Buy_hero_legacy()
        {
            BuyProductID(kProductID_hero_legacy);
        }
        public void Buy_newyear_pack_1()
        {
            BuyProductID(kProductID_newyear_pack_1);
        }
        public void Buy_newyear_pack_2()
        {
            BuyProductID(kProductID_newyear_pack_2);
        }
        public void Buy_newyear_pack_3()
        {
            BuyProductID(kProductID_newyear_pack_3);
        }
        public void Buy_newbie_pack()
        {
            BuyProductID(kProductID_newbie_pack);
        }
        public void Buy_vet_pack()
        {
            BuyProductID(kProductID_vet_pack);
        }

        public void BuyNonConsumable()
        {
            // Buy the non-consumable product using its general identifier. Expect a response either 
            // through ProcessPurchase or OnPurchaseFailed asynchronously.
            BuyProductID(kProductIDNonConsumable);
        }

        public void BuySubscription()
        {
            // Buy the subscription product using its the general identifier. Expect a response either 
            // through ProcessPurchase or OnPurchaseFailed asynchronously.
            // Notice how we use the general product identifier in spite of this ID being mapped to
            // custom store-specific identifiers above.
            BuyProductID(kProductIDSubscription);
        }

        void BuyProductID(string productId)
        {
            // If Purchasing has been initialized ...
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                Product product = m_StoreController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                    // asynchronously.
                    m_StoreController.InitiatePurchase(product);
                }
                // Otherwise ...
                else
                {
                    // ... report the product look-up failure situation  
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
                // retrying initiailization.
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }

        // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
        // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
        public void RestorePurchases()
        {
            // If Purchasing has not yet been set up ...
            if (!IsInitialized())
            {
                // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }

            // If we are running on an Apple device ... 
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                // ... begin restoring purchases
                Debug.Log("RestorePurchases started ...");

                // Fetch the Apple store-specific subsystem.
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
                // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
                apple.RestoreTransactions((result) => {
                    // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                     // no purchases are available to be restored.
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
            }
            // Otherwise ...
            else
            {
                // We are not running on an Apple device. No work is necessary to restore purchases.
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }

        //  
        // --- IStoreListener
        //

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Purchasing has succeeded initializing. Collect our Purchasing references.
            Debug.Log("OnInitialized: PASS");

            // Overall Purchasing system, configured with products for this application.
            m_StoreController = controller;
            // Store specific subsystem, for accessing device-specific store features.
            m_StoreExtensionProvider = extensions;
        }


        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            GameManager gm = GameManager.instance;

            // Or ... a consumable product has been purchased by this user.
            if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductID_ruby_220, StringComparison.Ordinal)) {
                gm.ruby += 220;
                PlayerPrefs.SetInt("ruby", gm.ruby);
                gm.txt_ruby.text = string.Format("{0:N0}", gm.ruby);
                gm.info.total_cash += 1100;
                PlayerPrefs.SetInt("total_cash", gm.info.total_cash);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductID_ruby_500, StringComparison.Ordinal)) {
                gm.ruby += 500;
                PlayerPrefs.SetInt("ruby", gm.ruby);
                gm.txt_ruby.text = string.Format("{0:N0}", gm.ruby);
                gm.info.total_cash += 2500;
                PlayerPrefs.SetInt("total_cash", gm.info.total_cash);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductID_ruby_1200, StringComparison.Ordinal)) {
                gm.ruby += 1200;
                PlayerPrefs.SetInt("ruby", gm.ruby);
                gm.txt_ruby.text = string.Format("{0:N0}", gm.ruby);
                gm.info.total_cash += 5000;
                PlayerPrefs.SetInt("total_cash", gm.info.total_cash);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductID_ruby_2500, StringComparison.Ordinal)) {
                gm.ruby += 2500;
                PlayerPrefs.SetInt("ruby", gm.ruby);
                gm.txt_ruby.text = string.Format("{0:N0}", gm.ruby);
                gm.info.total_cash += 9900;
                PlayerPrefs.SetInt("total_cash", gm.info.total_cash);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductID_ruby_5200, StringComparison.Ordinal)) {
                gm.ruby += 5200;
                PlayerPrefs.SetInt("ruby", gm.ruby);
                gm.txt_ruby.text = string.Format("{0:N0}", gm.ruby);
                gm.info.total_cash += 19000;
                PlayerPrefs.SetInt("total_cash", gm.info.total_cash);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductID_ruby_11000, StringComparison.Ordinal)) {
                gm.ruby += 11000;
                PlayerPrefs.SetInt("ruby", gm.ruby);
                gm.txt_ruby.text = string.Format("{0:N0}", gm.ruby);
                gm.info.total_cash += 39000;
                PlayerPrefs.SetInt("total_cash", gm.info.total_cash);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductID_ruby_23000, StringComparison.Ordinal)) {
                gm.ruby += 23000;
                PlayerPrefs.SetInt("ruby", gm.ruby);
                gm.txt_ruby.text = string.Format("{0:N0}", gm.ruby);
                gm.info.total_cash += 79000;
                PlayerPrefs.SetInt("total_cash", gm.info.total_cash);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductID_ruby_50000, StringComparison.Ordinal)) {
                gm.ruby += 50000;
                PlayerPrefs.SetInt("ruby", gm.ruby);
                gm.txt_ruby.text = string.Format("{0:N0}", gm.ruby);
                gm.info.total_cash += 160000;
                PlayerPrefs.SetInt("total_cash", gm.info.total_cash);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductID_push_attack, StringComparison.Ordinal)) {
                PlayerPrefs.SetInt("push_attack", 1);
                gm.push_attack = true;
                gm.am.Load();
                gm.info.total_cash += 9900;
                PlayerPrefs.SetInt("total_cash", gm.info.total_cash);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductID_auto_attack_max, StringComparison.Ordinal)) {
                PlayerPrefs.SetInt(gm.st_autoatk.savename, gm.st_autoatk.max_lv);
                gm.st_autoatk.lv = gm.st_autoatk.max_lv;
                gm.st_autoatk.Refresh();
                gm.info.total_cash += 9900;
                PlayerPrefs.SetInt("total_cash", gm.info.total_cash);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductID_hero_legacy, StringComparison.Ordinal)) {
                PlayerPrefs.SetInt("push_attack", 1);
                gm.push_attack = true;
                gm.am.Load();
                PlayerPrefs.SetInt(gm.st_autoatk.savename, gm.st_autoatk.max_lv);
                gm.st_autoatk.lv = gm.st_autoatk.max_lv;
                gm.st_autoatk.Refresh();
                gm.info.total_cash += 15000;
                PlayerPrefs.SetInt("total_cash", gm.info.total_cash);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductID_newyear_pack_1, StringComparison.Ordinal)) {
                gm.ruby += 8000;
                PlayerPrefs.SetInt("ruby", gm.ruby);
                gm.txt_ruby.text = string.Format("{0:N0}", gm.ruby);
                gm.buff_pwup.ea += 50;
                gm.buff_tm100.ea += 50;
                gm.info.total_cash += 29000;
                PlayerPrefs.SetInt("total_cash", gm.info.total_cash);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductID_newyear_pack_2, StringComparison.Ordinal)) {
                gm.ruby += 16000;
                PlayerPrefs.SetInt("ruby", gm.ruby);
                gm.txt_ruby.text = string.Format("{0:N0}", gm.ruby);
                gm.buff_pwup.ea += 100;
                gm.buff_tm100.ea += 100;
                gm.info.total_cash += 49000;
                PlayerPrefs.SetInt("total_cash", gm.info.total_cash);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductID_newyear_pack_3, StringComparison.Ordinal)) {
                gm.ruby += 35000;
                PlayerPrefs.SetInt("ruby", gm.ruby);
                gm.txt_ruby.text = string.Format("{0:N0}", gm.ruby);
                gm.buff_pwup.ea += 200;
                gm.buff_tm100.ea += 200;
                gm.info.total_cash += 89000;
                PlayerPrefs.SetInt("total_cash", gm.info.total_cash);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductID_newbie_pack, StringComparison.Ordinal)) {
                gm.ruby += 1700;
                PlayerPrefs.SetInt("ruby", gm.ruby);
                gm.txt_ruby.text = string.Format("{0:N0}", gm.ruby);
                gm.buff_pwup.ea += 10;
                gm.buff_tm100.ea += 10;
                gm.info.total_cash += 5000;
                PlayerPrefs.SetInt("total_cash", gm.info.total_cash);
                PlayerPrefs.SetInt(gm.cash_mgr.newbie_pack_savename, 1);
                gm.cash_mgr.Refresh_Shop();
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductID_vet_pack, StringComparison.Ordinal)) {
                gm.ruby += 3400;
                PlayerPrefs.SetInt("ruby", gm.ruby);
                gm.txt_ruby.text = string.Format("{0:N0}", gm.ruby);
                gm.buff_pwup.ea += 20;
                gm.buff_tm100.ea += 20;
                gm.info.total_cash += 9900;
                PlayerPrefs.SetInt("total_cash", gm.info.total_cash);
                PlayerPrefs.SetInt(gm.cash_mgr.vet_pack_savename, 1);
                gm.cash_mgr.Refresh_Shop();
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else
            {
                Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            }

            // Return a flag indicating whether this product has completely been received, or if the application needs 
            // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
            // saving purchased products to the cloud, and when that save is delayed. 
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
            // this reason with the user to guide their troubleshooting actions.
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        }
    }
}
