// Stand-in of the billing store behind Unity IAP (UnityEngine.Purchasing): it answers unpaid unless a test calls BillingStore.AnswerPaid(true).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing {
  public enum ProductType {
    Consumable,
    NonConsumable,
    Subscription
  }

  public enum PurchaseProcessingResult {
    Complete,
    Pending
  }

  public enum InitializationFailureReason {
    PurchasingUnavailable,
    NoProductsAvailable,
    AppNotKnown
  }

  public enum PurchaseFailureReason {
    PurchasingUnavailable,
    ExistingPurchasePending,
    ProductUnavailable,
    SignatureInvalid,
    UserCancelled,
    PaymentDeclined,
    DuplicateTransaction,
    Unknown
  }

  public class ProductDefinition {
    public string id { get; private set; }
    public string storeSpecificId { get; private set; }
    public ProductType type { get; private set; }

    public ProductDefinition(string id, ProductType type) {
      this.id = id;
      storeSpecificId = id;
      this.type = type;
    }
  }

  public class Product {
    public ProductDefinition definition { get; private set; }
    public bool availableToPurchase { get; private set; }

    internal Product(ProductDefinition definition) {
      this.definition = definition;
      // Every product is purchasable in this stub, whereas in Unity IAP this flag comes from the
      // store's product data.
      availableToPurchase = true;
    }
  }

  public class ProductCollection {
    private readonly List<Product> products;

    internal ProductCollection(List<Product> products) { this.products = products; }

    public Product[] all { get { return products.ToArray(); } }

    public Product WithID(string id) { return products.FirstOrDefault(p => p.definition.id == id); }
  }

  public class PurchaseEventArgs {
    public Product purchasedProduct { get; private set; }

    internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
  }

  public interface IStoreListener {
    void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    void OnInitializeFailed(InitializationFailureReason error);
    PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
    void OnPurchaseFailed(Product i, PurchaseFailureReason p);
  }

  public interface IStoreController {
    ProductCollection products { get; }
    void InitiatePurchase(Product product);
  }

  public interface IStoreExtension {
  }

  public interface IExtensionProvider {
    T GetExtension<T>() where T : IStoreExtension;
  }

  public interface IAppleExtensions : IStoreExtension {
    void RestoreTransactions(Action<bool> callback);
  }

  public interface IGooglePlayStoreExtensions : IStoreExtension {
    void RestoreTransactions(Action<bool> callback);
  }

  public interface IPurchasingModule {
  }

  public class StandardPurchasingModule : IPurchasingModule {
    private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

    public static StandardPurchasingModule Instance() { return instance; }
  }

  public class ConfigurationBuilder {
    internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

    public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) {
      return new ConfigurationBuilder();
    }

    public ConfigurationBuilder AddProduct(string id, ProductType type) {
      if (!definitions.Any(d => d.id == id)) definitions.Add(new ProductDefinition(id, type));
      return this;
    }
  }

  public static class UnityPurchasing {
    public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
      BillingStore.Initialize(listener, builder);
    }
  }

  // The store itself. Unpaid by default: every purchase is declined and a restore finds nothing.
  public static class BillingStore {
    private static bool is_paid;
    private static readonly HashSet<string> owned = new HashSet<string>();

    // Test hook: makes the store answer paid (purchases go through, non-consumables are remembered for restores).
    public static void AnswerPaid(bool paid) {
      is_paid = paid;
      Console.WriteLine("[Billing] store answers " + (paid ? "paid" : "unpaid"));
    }

    // Test hook: back to a fresh, unpaid store that owns nothing.
    public static void Reset() {
      is_paid = false;
      owned.Clear();
    }

    /// <summary>
    /// Answers within the call, before UnityPurchasing.Initialize returns, whereas Unity IAP
    /// initializes asynchronously and calls the listener later.
    /// </summary>
    internal static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
      if (builder.definitions.Count == 0) {
        Console.WriteLine("[Billing] initialize failed: no products");
        listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
        return;
      }
      Controller controller = new Controller(listener, builder.definitions.Select(d => new Product(d)).ToList());
      Console.WriteLine("[Billing] initialized with " + builder.definitions.Count + " products");
      listener.OnInitialized(controller, controller);
    }

    private class Controller : IStoreController, IExtensionProvider, IAppleExtensions, IGooglePlayStoreExtensions {
      private readonly IStoreListener listener;
      private readonly ProductCollection collection;

      public Controller(IStoreListener listener, List<Product> products) {
        this.listener = listener;
        collection = new ProductCollection(products);
      }

      public ProductCollection products { get { return collection; } }

      /// <summary>
      /// Settles the purchase within the call, declined unless AnswerPaid(true) was set, whereas
      /// Unity IAP reports the result later from the store.
      /// </summary>
      public void InitiatePurchase(Product product) {
        if (!is_paid) {
          Console.WriteLine("[Billing] purchase of " + product.definition.id + ": payment declined");
          listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
          return;
        }
        Console.WriteLine("[Billing] purchase of " + product.definition.id + ": paid");
        Deliver(product);
      }

      public T GetExtension<T>() where T : IStoreExtension {
        return (T)(object)this;
      }

      public void RestoreTransactions(Action<bool> callback) {
        List<Product> restored = collection.all.Where(p => p.definition.type != ProductType.Consumable && owned.Contains(p.definition.id)).ToList();
        Console.WriteLine("[Billing] restore: " + restored.Count + " purchases found");
        foreach (Product product in restored) {
          Deliver(product);
        }
        callback(true);
      }

      /// <summary>
      /// The value ProcessPurchase returns is ignored here, so Pending counts as done. In Unity IAP
      /// a pending purchase stays open until it is confirmed.
      /// </summary>
      private void Deliver(Product product) {
        if (product.definition.type != ProductType.Consumable) owned.Add(product.definition.id);
        listener.ProcessPurchase(new PurchaseEventArgs(product));
      }
    }
  }
}
