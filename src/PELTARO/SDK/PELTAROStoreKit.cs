/*
 * Runs in-app purchases through the StoreKit native protocol and checks each one with the game
 * server. API_Init registers this receiver, asks the native side to restore pending purchases and
 * refreshes the product list. PurchaseItem creates a server order, queues the callback with that
 * order id, and sends the buy request. Receive_OnPurchaseResult takes an entry from that queue and
 * passes the receipt to ValidatePurchase. ValidatePurchase posts the receipt to the verify URL,
 * confirms the transaction on the native side, and looks up the matching deal. Restored
 * transactions take the same verify path with no callback.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PELTARO.API;

namespace PELTARO.SDK
{
	public class PELTAROStoreKit : PELTAROStoreKitProtocol<PELTAROStoreKit>, IIAPSDKProvider, IAPIReceiver
	{
		/// <summary>
		/// Reply body from the verify endpoint: result must equal "success", and message then
		/// carries the order status that ValidatePurchase switches on.
		/// </summary>
		private class StoreKitIAPVerifyResponse
		{
			public string result { get; set; }

			public string message { get; set; }
		}

		private class StoreKitIAPSDKPurchase
		{
			public string transactionId { get; set; }

			public string productId { get; set; }

			public string receipt { get; set; }
		}

		public delegate void OnTransectionResult(bool success, string transId, string sku, string receipt);

		public OnTransectionResult transectionCallback;

		private StoreKitIAPSDKInfo m_sdkinfo;

		private bool m_isIAPavailable;

		private bool m_inited;

		private Action<IAPSDKInfo, ResultEnum, System.Collections.Hashtable> m_initcallback;

		private Action<string, string, IAPProductInfo> m_transectionCallback;

		/// <summary>
		/// Holds each pending purchase callback together with its server order id until the native
		/// purchase result arrives.
		/// </summary>
		private APICallabckQueue<CISIAP.PurchaseResultDelegate, string> m_purchaseCallbacks = new APICallabckQueue<CISIAP.PurchaseResultDelegate, string>(); 

		/// <summary>
		/// When true, ValidatePurchase returns at once, so the server is not asked, the transaction
		/// is not confirmed and no callback fires.
		/// </summary>
		public static bool DevToolTransRecoverTest { get; set; }

		public static void Log(string msg)
		{
			if (ServiceHelper.SDKDebug)
			{
				UnityEngine.Debug.Log("[C#]PELTAROStoreKit " + msg);
			}
		}

		/// <summary>
		/// m_sdkinfo is looked up once and kept. Once m_inited is set, later calls only report Ok
		/// with the cached info.
		/// </summary>
		public void API_Init(System.Collections.Hashtable args, Action<IAPSDKInfo, ResultEnum, System.Collections.Hashtable> callback)
		{
			if (m_sdkinfo == null)
			{
				m_sdkinfo = SingletonMonoBehaviourClass<IAPManager>.instance.GetSDKInfo(IAPSDKEnum.StoreKitIAPSDKInfo) as StoreKitIAPSDKInfo;
			}
			if (m_inited)
			{
				if (callback != null)
				{
					callback(m_sdkinfo, ResultEnum.Ok, null);
				}
				return;
			}
			Log("Init");
			// Registration comes before any Send_ call so that native replies can reach the
			// Receive_ methods.
			SingletonMonoBehaviourClass<APIDispatcher>.instance.registReceiver(this, PROTOCOL, null);
			m_initcallback = callback;
			// The callback gets Ok before the restore and product refresh requests are even sent.
			if (m_initcallback != null)
			{
				m_initcallback(m_sdkinfo, ResultEnum.Ok, null);
			}
			RestorePurchase();
			RefreshProducts();
		}

		public override void Receive_OnTransectionResult(bool success, string transId, string sku, string receipt)
		{
			transectionCallback?.Invoke(success, transId, sku, receipt);
		}

		public void RefreshProducts()
		{
			Dictionary<string, IAPProductInfo> products = IAPManager.Products;
			// Nothing is sent when the product table is null or empty.
			if (products != null && products.Count != 0)
			{
				PELTAROStoreKitProtocol<PELTAROStoreKit>.Send_RefreshProducts(PROTOCOL, new List<string>(products.Keys));
			}
		}

		public void RestorePurchase()
		{
			PELTAROStoreKitProtocol<PELTAROStoreKit>.Send_QueryPurchase(PROTOCOL);
		}

		/// <summary>
		/// As async void, this method cannot be awaited, so every outcome goes through callback.
		/// 9001 means the sku is not in IAPManager.Products. 9006 means server order creation
		/// failed, and the server's error code is passed along.
		/// </summary>
		public async void PurchaseItem(string sku, System.Collections.Hashtable data, CISIAP.PurchaseResultDelegate callback)
		{
			IAPProductInfo iAPProductInfo = GetProduct(sku);
			if (iAPProductInfo == null)
			{
				callback?.Invoke(APIResult<IAPDeal>.Error(9001L, "sku not found"));
				return;
			}
			CISIAP.GetAccountVerifier(SingletonMonoBehaviourClass<IAPManager>.instance.UserId);
			APIResult<string> aPIResult = await CISIAP.IAPClientAPI.IAPCreatePELTAROOrder(sku, iAPProductInfo, data);
			if (!aPIResult.success)
			{
				callback?.Invoke(APIResult<IAPDeal>.Error(9006L, aPIResult.error.message, (int)aPIResult.error.code));
			}
			else
			{
				// The entry is queued before the buy request goes out, so it is already waiting
				// when Receive_OnPurchaseResult runs.
				m_purchaseCallbacks.ResisterCallback(callback, aPIResult.data);
				PELTAROStoreKitProtocol<PELTAROStoreKit>.Send_PurchaseItem(PROTOCOL, sku);
			}
		}

		public override async void Receive_OnPurchaseResult(bool success, CISIAPRetCode code, string errmsg, string sku, string transactionId, string receipt)
		{
			Log("C# -> Receive_OnPurchaseResult");
			var valueTuple = m_purchaseCallbacks.Deque();
			CISIAP.PurchaseResultDelegate item = valueTuple.Item1;
			string item2 = valueTuple.Item2;
			// On failure the native CISIAPRetCode becomes the error code and nothing is sent to
			// the server.
			if (!success)
			{
				if (item != null)
				{
					item(APIResult<IAPDeal>.Error((long)code, errmsg));
				}
			}
			else
			{
				await ValidatePurchase(sku, transactionId, receipt, item, item2);
			}
		}

		/// <summary>
		/// success and code are ignored. Only a non-empty receipt is acted on. A fresh server order
		/// is made for the restored transaction, and the process stops quietly if that fails or
		/// returns a blank id.
		/// </summary>
		public override async void Receive_RestoreRet(bool success, CISIAPRetCode code, string errmsg, string sku, string transactionId, string receipt)
		{
			Log("C# -> Receive_RestoreRet");
			if (!string.IsNullOrEmpty(receipt))
			{
				IAPProductInfo productInfo = GetProduct(sku);
				if (productInfo == null)
				{
					Log("GetProduct is null");
					return;
				}
				String cisorderid = null;
				CISIAP.GetAccountVerifier(SingletonMonoBehaviourClass<IAPManager>.instance.UserId);
				APIResult<string> aPIResult = await CISIAP.IAPClientAPI.IAPCreatePELTAROOrder(sku, productInfo, null);
				if (!aPIResult.success)
				{
					return;
				}
				cisorderid = aPIResult.data;
				if (string.IsNullOrWhiteSpace(cisorderid))
				{
					return;
				}
				await ValidatePurchase(sku, transactionId, receipt, null, cisorderid);
			}
		}

		/// <summary>
		/// Fetches every deal for the account and looks for an unprocessed one whose PELTAROOrderID
		/// equals cisorderId. A failed query and a missing deal both give 9005, so callers cannot
		/// tell them apart.
		/// </summary>
		private async Task<APIResult<IAPDeal>> QueryDeal(string accountId, string cisorderId)
		{
			CISIAP.IAPQueryAllResult iAPQueryAllResult = await CISIAP.GetAccountVerifier(accountId).QueryAllDeals();
			if (!iAPQueryAllResult.success || iAPQueryAllResult.unprocessed == null)
			{
				return APIResult<IAPDeal>.Error(9005L, "query order failed, try later");
			}
			IAPDeal iAPDeal = iAPQueryAllResult.unprocessed.Find((IAPDeal deal) => deal.PELTAROOrderID == cisorderId);
			if (iAPDeal == null)
			{
				return APIResult<IAPDeal>.Error(9005L, "query order failed, try later");
			}
			Log("query deal success");
			return APIResult<IAPDeal>.Success(iAPDeal);
		}

		/// <summary>
		/// Only the return path is awaited by callers. Results reach callback, which is null for
		/// restored purchases.
		/// </summary>
		private async Task ValidatePurchase(string sku, string transactionId, string receipt, CISIAP.PurchaseResultDelegate callback, string cisorderid)
		{
			Log("DevTool Value: " + DevToolTransRecoverTest);
			if (DevToolTransRecoverTest)
			{
				return;
			}
			string accountId = SingletonMonoBehaviourClass<IAPManager>.instance.UserId;
			PELTAROWebResponse peltaRoWebResponse = await API_StoreKit_IAP_Verify(accountId, sku, transactionId, receipt, cisorderid);
			if (peltaRoWebResponse == null)
			{
				Log("Verigy Resp is null");
				callback?.Invoke(APIResult<IAPDeal>.Error(APICommonError.NetworkError, "Verify Resp is null"));
				return;
			}
			StoreKitIAPVerifyResponse sKIVResp = null;
			if (!peltaRoWebResponse.ParseData<StoreKitIAPVerifyResponse>(ref sKIVResp))
			{
				Log("StoreKit Parsed Failed");
				callback?.Invoke(APIResult<IAPDeal>.Error(APICommonError.DevError, "Parse failed: " + peltaRoWebResponse.Text));
				return;
			}
			Log("StoreKit order proc: " + JsonHelper.jsonEncode(sKIVResp));
			// Any result other than "success" is reported as 9005 "order not found". The raw reply
			// is only logged.
			if (sKIVResp.result != "success")
			{
				Log("Verify Resp: " + peltaRoWebResponse.Text);
				callback?.Invoke(APIResult<IAPDeal>.Error(9005L, "order not found"));
				return;
			}
			string message = sKIVResp.message;
			Log("[C#] PELTAROStoreKit status: " + message);
			switch (message)
			{
			// Both statuses confirm the transaction on the native side before the deal lookup. The
			// transaction is therefore confirmed even if QueryDeal then reports 9005.
			case "processed":
			case "unprocessed":
			{
				Log("[C#] StoreKit confirm purchase:" + transactionId);
				PELTAROStoreKitProtocol<PELTAROStoreKit>.Send_ConfirmPurchase(PROTOCOL, transactionId, accountId);
				// When there is no callback, as on the restore path, the deal lookup is skipped.
				CISIAP.PurchaseResultDelegate purchaseResultDelegate = callback;
				if (purchaseResultDelegate != null)
				{
					APIResult<IAPDeal> obj = await QueryDeal(accountId, cisorderid);
					purchaseResultDelegate(obj);
				}
				break;
			}
			// Both "invalid" and any unknown status give 9003; only the message differs.
			case "invalid":
				callback?.Invoke(APIResult<IAPDeal>.Error(9003L, "purcahse invalid"));
				break;
			default:
				callback?.Invoke(APIResult<IAPDeal>.Error(9003L, "unknown status"));
				break;
			}
		}

		/// <summary>
		/// Expects sku to be in IAPManager.Products, because price and currencyCode are read from
		/// that entry. Sends the account, receipt, transaction id, device type, price, currency,
		/// IDFA, IDFV and server order id as a JSON POST.
		/// </summary>
		private async Task<PELTAROWebResponse> API_StoreKit_IAP_Verify(string accountId, string sku, string transactionId, string receipt, string cisorderid)
		{
			Log("API_StoreKit_IAP_Verify");
			IAPProductInfo iAPProductInfo = GetProduct(sku);
			System.Collections.Hashtable hashtable = new System.Collections.Hashtable();
			hashtable.Add("clientid", accountId);
			hashtable.Add("verifycode", receipt);
			hashtable.Add("transactionid", transactionId);
			hashtable.Add("devicetype", UnityEngine.SystemInfo.deviceType);
			hashtable.Add("price", iAPProductInfo.price.ToString());
			hashtable.Add("currencycode", iAPProductInfo.currencyCode);
			hashtable.Add("idfa", Helper.GetiOS_IDFA());
			hashtable.Add("idfv", Helper.GetiOS_IDFV());
			hashtable.Add("cisorderid", cisorderid);
			string url = SingletonMonoBehaviourClass<IAPManager>.instance.IAPVerify_URL + "/iOS_IAP_Verify_UnityIAPVersion";
			string jsonBody = JsonHelper.jsonEncode(hashtable);
			return await PELTAROWebRequest.CreatePELTARORequest("StoreKitIAPPurchase", "POST", url, jsonBody, null, 30).sendAsync();
		}

		/// <summary>
		/// Returns null for a null sku or one that is not in IAPManager.Products.
		/// </summary>
		private static IAPProductInfo GetProduct(string sku)
		{
			Dictionary<string, IAPProductInfo> products = IAPManager.Products;
			if (sku != null && products.ContainsKey(sku))
			{
				return products[sku];
			}
			return null;
		}
	}
}
