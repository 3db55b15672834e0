/*
 * Sets up Unity IAP with four products, stores the store controller and extension provider in
 * static fields once initialization succeeds, and grants each purchase's reward. Start calls
 * InitializePurchasing, which passes this object as the listener to UnityPurchasing.Initialize;
 * the store then calls OnInitialized, and only after that do BuyProductID and RestorePurchases
 * act. ProcessPurchase matches the catalog ID and writes PlayerPrefs flags, turns off ads or adds
 * money. A PlayerPrefs timestamp blocks repeat purchase taps within two seconds.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine.UI;

namespace IAP
{
    public class InAppManager : MonoBehaviour, IStoreListener
    {
        // Константы
        // Покупки
        public const string pNoAds = "pur_no_ads";
        public const string pNoAdsStore = "pur_no_ads_spore1"; // BundleID
        public const string pMoney2000 = "pur_money_2000";
        public const string pMoney2000AppStore = "pur_money_2000";
        public const string pMoney2000GooglePlay = "pur_money_2000";
        public const string pMoney10000 = "pur_money_10000";
        public const string pMoney10000AppStore = "pur_money_10000";
        public const string pMoney10000GooglePlay = "pur_money_10000";
        public const string pDoubleMoney = "pur_double_money";
        public const string pDoubleMoneyAppStore = "pur_double_money";
        public const string pDoubleMoneyGooglePlay = "pur_double_money";

        // Создаваемые статики
        private static IStoreController m_StoreController;
        /// <summary>
        /// Static, so the controller and provider are shared by every instance and outlive this
        /// object; IsInitialized needs both to be non-null.
        /// </summary>
        private static IExtensionProvider m_StoreExtensionProvider;

        static Action<bool> ba;

        void Start()
        {
            // If another instance already finished initialization, the static controller is set
            // and the store is not initialized again.
            if (m_StoreController == null)
            {
                InitializePurchasing();
            }
            // realtimeSinceStartup restarts near zero on each launch, so a timestamp left from an
            // earlier session could block purchases until the clock catches up; deleting it avoids
            // that.
            PlayerPrefs.DeleteKey("Pur_DoubleClick");
        }

        // Инициализируем покупаемые товары
        public void InitializePurchasing()
        {
            if (IsInitialized())
            {
                return;
            }
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            // Each catalog ID is mapped to one store-specific ID per store; here the no-ads
            // product uses pNoAdsStore on both Apple App Store and Google Play.
            builder.AddProduct(pNoAds, ProductType.NonConsumable,
                new IDs {{ pNoAdsStore, AppleAppStore.Name }, {pNoAdsStore, GooglePlay.Name }});
            // The money packs are Consumable, so they can be bought again; no-ads and double money
            // are NonConsumable.
            builder.AddProduct(pMoney2000, ProductType.Consumable,
                new IDs {{pMoney2000AppStore, AppleAppStore.Name}, {pMoney2000GooglePlay, GooglePlay.Name}});
            builder.AddProduct(pMoney10000, ProductType.Consumable,
                new IDs { { pMoney10000AppStore, AppleAppStore.Name }, { pMoney10000GooglePlay, GooglePlay.Name } });
            builder.AddProduct(pDoubleMoney, ProductType.NonConsumable,
                new IDs { { pDoubleMoneyAppStore, AppleAppStore.Name }, { pDoubleMoneyGooglePlay, GooglePlay.Name } });
            // Initialization is asynchronous; the result comes back through OnInitialized or
            // OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
        }

        // Проверка на инициализацию
        private bool IsInitialized()
        {
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        // Покупаем переданный товар
        public void BuyProductID(string productId)
        {
            // Защита покупок от двойного пользовательского нажатия
            if (PlayerPrefs.GetFloat("Pur_DoubleClick") > Time.realtimeSinceStartup)
                return;
            // Example: a tap at 10.0 s stores 12.0, so a tap at 11.5 s returns early and a tap at
            // 12.1 s goes on. The stamp is written before the initialization check, so the window
            // starts even when no purchase begins.
            PlayerPrefs.SetFloat("Pur_DoubleClick", Time.realtimeSinceStartup + 2);
      
            // All exceptions are caught and dropped; the caller learns the outcome only through
            // ProcessPurchase or OnPurchaseFailed.
            try
            {
                if (IsInitialized())
                {
                    // Lookup uses the catalog ID (for example pMoney2000), not the store-specific
                    // ID.
                    Product product = m_StoreController.products.WithID(productId);
                    if (product != null && product.availableToPurchase)
                        m_StoreController.InitiatePurchase(product);
                    else
                    {
                    }
                }
                else
                {
                }
            }
            catch
            { }
        }

        // Метод для восстановления покупок для Apple-оборудования
        public void RestorePurchases()
        {
            if (!IsInitialized())
            {
                return;
            }
            // Restore runs only on the iPhone and macOS players; on other platforms the method
            // does nothing, and the restore callback ignores its result.
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                apple.RestoreTransactions((result) => { return; });
            }
        }

        // Сохраняем контроллер магазина и расширения после инициализации
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Once both fields are set, IsInitialized returns true and purchases can start.
            m_StoreController = controller;
            m_StoreExtensionProvider = extensions;
        }

        // Ошибка инициализации игнорируется
        public void OnInitializeFailed(InitializationFailureReason error)
        {
        }

        // Функция, обрабатывающая то, что нужно сделать с предметом после покупки
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            // Проверка на то, какая покупка была произведена
            if (String.Equals(args.purchasedProduct.definition.id, pNoAds, StringComparison.Ordinal))
            {
                // Saves the no-ads flag and turns off banner ads for the current session at once.
                PlayerPrefs.SetInt("Data_NoAds", 315); // Сохранение отметки об отключении рекламы
                AdsManager.Instance.DisableAds(AdsManager.AdType.Banner, AdsManager.PeriodType.Session); // Отмена баннера
            }
            else if (String.Equals(args.purchasedProduct.definition.id, pMoney2000, StringComparison.Ordinal))
            {
                // Adds the same amount the product ID names; the 10000 branch works the same way.
                GameLogic.LinkOnObj.plController.AddMoney(2000); // Добавляем рыбку
            }
            else if (String.Equals(args.purchasedProduct.definition.id, pMoney10000, StringComparison.Ordinal))
            {
                GameLogic.LinkOnObj.plController.AddMoney(10000); // Добавляем рыбку
            }
            else if (String.Equals(args.purchasedProduct.definition.id, pDoubleMoney, StringComparison.Ordinal))
            {
                PlayerPrefs.SetInt("doubleDNA", 1); // Добавляем двойную рыбку
                Debug.Log("double");
            }

            // Complete tells Unity IAP the purchase is done, so it is not delivered again. Unknown
            // product IDs also reach this line and are completed with no reward.
            return PurchaseProcessingResult.Complete;
        }

        // Ошибка покупки игнорируется
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
        }
    }
}
