// Stands in for the Unibill billing SDK: the store knows the products listed in Resources/unibillInventory.json, and
// a purchase is never paid: it fails a frame after it starts, unless a test's own call to TestApproveNextPurchase
// made the next one succeed.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Unibill
{
	public class ProductDefinition
	{
		public ProductDefinition(string id, PurchaseType type)
		{
			Id = id;
			Type = type;
		}

		public string Id { get; private set; }
		public PurchaseType Type { get; private set; }
	}
}

public enum PurchaseType
{
	Consumable
}

public enum UnibillState
{
	SUCCESS,
	SUCCESS_WITH_ERRORS,
	CRITICAL_ERROR
}

public class PurchasableItem
{
	public PurchasableItem(string a_id, PurchaseType a_type, string a_price)
	{
		Id = a_id;
		localizedPriceString = a_price;
	}

	public string Id { get; private set; }
	public string localizedPriceString { get; private set; }
}

public class PurchaseEvent
{
	public PurchaseEvent(PurchasableItem a_item, string a_receipt)
	{
		PurchasedItem = a_item;
		Receipt = a_receipt;
	}

	public PurchasableItem PurchasedItem { get; private set; }
	public string Receipt { get; private set; }
}

// The store's answers come a frame later, from a script on its own GameObject.
public class UnibillStore : UnityEngine.MonoBehaviour
{
	private static UnibillStore s_instance;
	private static readonly List<KeyValuePair<int, Action>> s_answers = new List<KeyValuePair<int, Action>>();

	internal static void AnswerNextFrame(Action a_answer)
	{
		s_answers.Add(new KeyValuePair<int, Action>(UnityEngine.Time.frameCount, a_answer));
		if (s_instance == null || s_instance.gameObject == null)
		{
			var go = new UnityEngine.GameObject("Unibill Store");
			DontDestroyOnLoad(go);
			s_instance = go.AddComponent<UnibillStore>();
		}
	}

	void Update()
	{
		foreach (var answer in s_answers.Where(a => a.Key < UnityEngine.Time.frameCount).ToArray())
		{
			s_answers.Remove(answer);
			answer.Value();
		}
	}
}

public static class Unibiller
{
	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<PurchasableItem> onPurchaseDeferred;
	public static event Action<string, int> onDownloadProgressedEvent;
	public static event Action<string, string> onDownloadFailedEvent;
	public static event Action<string, string> onDownloadCompletedEventString;

	private static string s_approvedReceipt;

	public static bool Initialised { get; private set; }
	public static PurchasableItem[] AllPurchasableItems { get; private set; } = new PurchasableItem[0];

	// Products the inventory does not list are unknown to the store and left out.
	public static void Initialise(List<Unibill.ProductDefinition> runtimeProducts)
	{
		var asset = UnityEngine.Resources.Load("unibillInventory.json") as UnityEngine.TextAsset;
		var prices = new Dictionary<string, string>();
		if (asset != null)
		{
			foreach (JObject item in JObject.Parse(asset.text)["items"])
			{
				prices[(string)item["id"]] = (string)item["localizedPriceString"];
			}
		}
		AllPurchasableItems = runtimeProducts.Where(p => prices.ContainsKey(p.Id)).Select(p => new PurchasableItem(p.Id, p.Type, prices[p.Id])).ToArray();
		Initialised = AllPurchasableItems.Length > 0;
		UnibillState state = !Initialised ? UnibillState.CRITICAL_ERROR : AllPurchasableItems.Length < runtimeProducts.Count ? UnibillState.SUCCESS_WITH_ERRORS : UnibillState.SUCCESS;
		Raise(onBillerReady, state);
	}

	public static void initiatePurchase(PurchasableItem purchasable, string developerPayload = "")
	{
		string receipt = s_approvedReceipt;
		s_approvedReceipt = null;
		UnibillStore.AnswerNextFrame(() =>
		{
			if (receipt == null)
			{
				Console.WriteLine("[Unibill] purchase of " + purchasable.Id + " not paid");
				Raise(onPurchaseFailed, purchasable);
			}
			else
			{
				Raise(onPurchaseCompleteEvent, new PurchaseEvent(purchasable, receipt));
			}
		});
	}

	// Each listener is called on its own; one that throws is logged and the others still hear the event.
	private static void Raise<T>(Action<T> a_event, T a_argument)
	{
		if (a_event == null) return;
		foreach (Action<T> listener in a_event.GetInvocationList())
		{
			try { listener(a_argument); }
			catch (Exception e) { UnityEngine.Debug.LogException(e); }
		}
	}

	/// <summary>For tests only: the next purchase started succeeds with this receipt.</summary>
	public static void TestApproveNextPurchase(string a_receipt)
	{
		s_approvedReceipt = a_receipt ?? string.Empty;
	}
}
