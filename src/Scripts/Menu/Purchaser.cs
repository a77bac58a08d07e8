/*
 * Registers the shop's donate items and the promo packs with Unity IAP, sends purchases and
 * restores to the store, and grants whatever the store reports as bought. InitializePurchasing
 * must finish through the OnInitialized callback before BuyProductID or RestorePurchases can reach
 * the store. Until then both return early: BuyProductID starts initialization and RestorePurchases
 * reports failure in its window. Every delivered purchase goes through ProcessPurchase, where coin
 * packs add coins and promo packs and other donate items set a secure PlayerPrefs flag.
 * purchases_processed counts the grants so that a restore can tell whether anything came back.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;
using System.Collections.Generic;

//in-app purchases: the donate items of the shop and the promo packs
public class Purchaser : MonoBehaviour, IStoreListener {
  public static Purchaser I;
  private IStoreController store_controller;
  private IExtensionProvider store_extensions;
  /// <summary>
  /// Blocks a second Initialize while the store has not answered yet. OnInitialized and
  /// OnInitializeFailed both clear it, so a failed start can be tried again.
  /// </summary>
  private bool is_initializing = false;
  /// <summary>
  /// Grows by one for each product granted in ProcessPurchase. Unrecognized products do not count.
  /// </summary>
  private int purchases_processed = 0;

  //coin packs: coins for a purchase
  private static Dictionary<string, int> coins_products = new Dictionary<string, int> {
    { "donate_pack_1", 1000 },
    { "donate_pack_5", 5000 }
  };
  //promo packs: the PlayerPrefs key set by a purchase
  private static Dictionary<string, string> promo_products = new Dictionary<string, string> {
    { "promo_pack4_4", "pp4" }
  };

  void Awake() {
    I = this;
  }

  public bool IsInitialized() {
    return store_controller != null && store_extensions != null;
  }

  public void InitializePurchasing() {
    if (IsInitialized() || is_initializing) {
      return;
    }
    is_initializing = true;

    ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
    foreach (DonateItem item in AllDonateItems()) {
      // Only ids listed in coins_products are consumable and can be bought again. Every other
      // donate item is a one-time unlock.
      builder.AddProduct(item.id, coins_products.ContainsKey(item.id) ? ProductType.Consumable : ProductType.NonConsumable);
    }
    foreach (string product_id in promo_products.Keys) {
      builder.AddProduct(product_id, ProductType.NonConsumable);
    }
    UnityPurchasing.Initialize(this, builder);
  }

  private List<DonateItem> AllDonateItems() {
    // Copies the main list so the platform lists can be merged in. The same item object found in
    // several lists is added once.
    List<DonateItem> items = new List<DonateItem>(Menu.I.donate_items);
    foreach (DonateItem item in Menu.I.donate_items_ios) {
      if (!items.Contains(item)) items.Add(item);
    }
    foreach (DonateItem item in Menu.I.donate_items_android_additional) {
      if (!items.Contains(item)) items.Add(item);
    }
    return items;
  }

  public void BuyProductID(string product_id) {
    if (!IsInitialized()) {
      Main.DebugLogError("BuyProductID FAIL. Not initialized.");
      // The requested purchase is dropped, not queued, so the caller has to ask again once
      // initialization has finished.
      InitializePurchasing();
      return;
    }

    Product product = store_controller.products.WithID(product_id);
    if (product != null && product.availableToPurchase) {
      Main.DebugLog("Purchasing product asychronously: " + product.definition.id);
      store_controller.InitiatePurchase(product);
    } else {
      Main.DebugLogError("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase: " + product_id);
    }
  }

  public void RestorePurchases() {
    if (!IsInitialized()) {
      Main.DebugLogError("RestorePurchases FAIL. Not initialized.");
      Menu.I.ShowRestorePurchasesWindow(false);
      return;
    }

    // Snapshot of the grant count for the callback to compare against. The window reports success
    // only if a grant ran in between: for example, 3 before and 4 after gives restored 1.
    int processed_before = purchases_processed;
    Action<bool> on_restored = result => {
      int restored = purchases_processed - processed_before;
      Main.DebugLog("RestorePurchases continuing: " + result + ", restored: " + restored);
      Menu.I.ShowRestorePurchasesWindow(result && restored > 0);
    };
    // Any platform other than APP_STORE uses the Google Play extension.
    if (BridgePHP.sn == SN_PLATFORM.APP_STORE) {
      store_extensions.GetExtension<IAppleExtensions>().RestoreTransactions(on_restored);
    } else {
      store_extensions.GetExtension<IGooglePlayStoreExtensions>().RestoreTransactions(on_restored);
    }
  }

  #region IStoreListener
  public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
    Main.DebugLog("OnInitialized: PASS");
    is_initializing = false;
    store_controller = controller;
    store_extensions = extensions;
  }

  public void OnInitializeFailed(InitializationFailureReason error) {
    Main.DebugLogError("OnInitializeFailed InitializationFailureReason:" + error);
    is_initializing = false;
  }

  public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
    string product_id = args.purchasedProduct.definition.id;

    // The key is created with 0 on the first purchase only; a value that already exists is kept.
    if (!Main.HAS_KeyPlayersPrefs("first_donate_and_attempts")) {
      Main.SET_SecurePlayersPrefs("first_donate_and_attempts", 0);
    }

    int coins;
    string promo_key;
    if (coins_products.TryGetValue(product_id, out coins)) {
      Menu.I.AddCoins(coins, "Purchase", product_id);
      Main.DebugLog("ProcessPurchase: SUCCESS. Product: " + coins);
    } else if (promo_products.TryGetValue(product_id, out promo_key)) {
      Main.SET_SecurePlayersPrefs(promo_key, 1);
      Main.DebugLog("ProcessPurchase: SUCCESS. Product: " + product_id);
    } else {
      // A donate item that is neither a coin pack nor a promo pack is unlocked under its
      // GameObject name as the PlayerPrefs key.
      DonateItem item = AllDonateItems().Find(i => i.id == product_id);
      if (item == null) {
        Main.DebugLogError("ProcessPurchase: FAIL. Unrecognized product: " + product_id);
        // Unknown products are still completed so the store stops delivering them, but nothing is
        // granted and the count stays the same.
        return PurchaseProcessingResult.Complete;
      }
      Main.SET_SecurePlayersPrefs(item.gameObject.name, 1);
      Main.DebugLog("ProcessPurchase: SUCCESS. Product: " + product_id + " (" + item.gameObject.name + ")");
      Menu.I.CheckDonateItems();
    }
    purchases_processed++;
    return PurchaseProcessingResult.Complete;
  }

  public void OnPurchaseFailed(Product product, PurchaseFailureReason failure_reason) {
    Main.DebugLogError(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failure_reason));
  }
  #endregion
}
