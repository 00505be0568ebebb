// Stand-in for the Unity IAP plugin (UnityEngine.Purchasing): a store that answers unpaid. It
// initializes with the builder's products, each available at the one price it holds; a purchase
// fails as not paid, and restoring finds nothing. Only a test's own call to CompletePurchase
// hands a product to the listener's ProcessPurchase.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, PaymentDeclined, UserCancelled, Unknown }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension
	{
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public class ProductDefinition
	{
		public string id { get; internal set; }
		public string storeSpecificId { get; internal set; }
	}

	public class ProductMetadata
	{
		public decimal localizedPrice { get; internal set; }
		public string localizedPriceString { get; internal set; }
		public string isoCurrencyCode { get; internal set; }
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		public ProductMetadata metadata { get; internal set; }
		public bool availableToPurchase { get; internal set; }
		public string transactionID { get; internal set; }

		internal Product(string id, bool available)
		{
			definition = new ProductDefinition { id = id, storeSpecificId = id };
			// Each product gets this one fixed price, where Unity IAP reads the metadata from the
			// store's own listing.
			metadata = new ProductMetadata { localizedPrice = 2.99m, localizedPriceString = "$2.99", isoCurrencyCode = "USD" };
			availableToPurchase = available;
		}
	}

	public class ProductCollection
	{
		internal readonly List<Product> all = new List<Product>();

		public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<string> productIds = new List<string>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			// The product type is ignored, so consumables and non-consumables behave alike here.
			productIds.Add(id);
			return this;
		}
	}

	public static class UnityPurchasing
	{
		private static Store store;

		static UnityPurchasing()
		{
			Engine.Resetting += () => store = null;
		}

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			store = new Store(listener);
			store.products.all.AddRange(builder.productIds.Select(id => new Product(id, true)));
			Engine.Print("Store: initialized with " + string.Join(", ", builder.productIds));
			// The listener is told at once, inside Initialize, whereas Unity IAP reports
			// initialization later, asynchronously.
			listener.OnInitialized(store, store);
		}

		/// <summary>For tests only: a paid purchase of productId, handed to the listener as the store would.</summary>
		public static PurchaseProcessingResult CompletePurchase(string productId)
		{
			Product product = store.products.WithID(productId) ?? new Product(productId, false);
			product.transactionID = "transaction-" + productId;
			return store.listener.ProcessPurchase(new PurchaseEventArgs(product));
		}

		private class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			internal readonly IStoreListener listener;
			private readonly ProductCollection collection = new ProductCollection();

			internal Store(IStoreListener listener) { this.listener = listener; }

			public ProductCollection products { get { return collection; } }

			public void InitiatePurchase(Product product)
			{
				Engine.Print("Store: purchase of " + product.definition.id + " not paid");
				// Every purchase fails at once as declined, where Unity IAP hands the request to
				// the store's payment flow and answers later.
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}

			public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

			public void RestoreTransactions(Action<bool> callback)
			{
				Engine.Print("Store: restore finds no purchases");
				// Restoring reports success without handing any product to ProcessPurchase, unlike
				// Unity IAP, which first replays each owned purchase.
				callback(true);
			}
		}
	}
}
