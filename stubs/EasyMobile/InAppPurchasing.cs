// Stand-in for Easy Mobile's EasyMobile.InAppPurchasing (with IAPProduct): a small catalogue of the game's products; a purchase ends unpaid (failed) unless a test marked it paid.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace EasyMobile
{
	public class IAPProduct
	{
		public string Name { get; private set; }
		public string Id { get; private set; }
		public string Description { get; private set; }
		internal string price;
		internal bool consumable;

		internal IAPProduct(string p_name, string p_price, bool p_consumable, string p_description)
		{
			Name = p_name;
			Id = p_name;
			price = p_price;
			consumable = p_consumable;
			Description = p_description;
		}
	}

	public static class InAppPurchasing
	{
		/// <summary>The products the game's code names, with plausible prices.</summary>
		private static readonly IAPProduct[] s_catalogue =
		{
			new IAPProduct("Remove Ads", "$2.99", false, "Removes all ads from the game."),
			new IAPProduct("Soul Doubler", "$3.99", false, "Doubles the souls you collect."),
			new IAPProduct("Teeny Soul Bag", "$0.99", true, "A teeny bag of 3,000 souls."),
			new IAPProduct("Small Soul Bag", "$1.99", true, "A small bag of 5,000 souls."),
			new IAPProduct("Medium Soul Bag", "$3.99", true, "A medium bag of 10,000 souls."),
			new IAPProduct("Large Soul Bag", "$7.99", true, "A large bag of 25,000 souls."),
			new IAPProduct("Ads Free Pack", "$5.99", false, "No more ads, plus bonus items."),
			new IAPProduct("Launch Sale - Ads Free Pack", "$2.99", false, "The Ads Free Pack at 50% off for launch."),
		};

		private static readonly HashSet<string> s_paid = new HashSet<string>();
		private static readonly HashSet<string> s_owned = new HashSet<string>();

		public static event Action<IAPProduct> PurchaseCompleted;
		public static event Action<IAPProduct> PurchaseFailed;
		public static event Action RestoreCompleted;
		public static event Action RestoreFailed;

		static InAppPurchasing()
		{
			// Engine.reset (tests) forgets the payments marked and the listeners.
			UnityEngine.Engine.resetAction += () =>
			{
				s_paid.Clear();
				s_owned.Clear();
				PurchaseCompleted = null;
				PurchaseFailed = null;
				RestoreCompleted = null;
				RestoreFailed = null;
			};
		}

		/// <summary>Stand-in only: a test says this product is paid: its next Purchase completes, and RestorePurchases restores it when non-consumable.</summary>
		public static void markPaid(string p_productName)
		{
			s_paid.Add(p_productName);
		}

		public static IAPProduct GetIAPProductByName(string productName)
		{
			return Array.Find(s_catalogue, p => p.Name == productName);
		}

		/// <summary>The store listing of a product (null for an unknown name).</summary>
		public static Product GetProduct(string productName)
		{
			IAPProduct p = GetIAPProductByName(productName);
			if (p == null) return null;
			decimal amount = decimal.Parse(p.price.TrimStart('$'), System.Globalization.CultureInfo.InvariantCulture);
			return new Product(p.Id, new ProductMetadata(p.price, p.Name, p.Description, "USD", amount));
		}

		/// <summary>Raises PurchaseCompleted for each non-consumable bought here or marked paid, then RestoreCompleted.</summary>
		public static void RestorePurchases()
		{
			foreach (IAPProduct p in s_catalogue)
			{
				if (p.consumable || !(s_owned.Contains(p.Name) || s_paid.Contains(p.Name))) continue;
				UnityEngine.Debug.Log("[EasyMobile] Purchase restored: " + p.Name);
				PurchaseCompleted?.Invoke(p);
			}
			RestoreCompleted?.Invoke();
		}

		/// <summary>Completes when a test marked the product paid (once), otherwise fails unpaid.</summary>
		public static void Purchase(string productName)
		{
			IAPProduct p = GetIAPProductByName(productName);
			if (p == null)
			{
				UnityEngine.Debug.LogError("[EasyMobile] Purchase: no product named " + productName);
				return;
			}
			if (s_paid.Remove(productName))
			{
				if (!p.consumable) s_owned.Add(productName);
				UnityEngine.Debug.Log("[EasyMobile] Purchase completed: " + productName);
				PurchaseCompleted?.Invoke(p);
			}
			else
			{
				UnityEngine.Debug.Log("[EasyMobile] Purchase failed (not paid): " + productName);
				PurchaseFailed?.Invoke(p);
			}
		}
	}
}
