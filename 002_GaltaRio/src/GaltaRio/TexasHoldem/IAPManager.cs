/*
 * Wraps the Unibill billing plugin to sell consumable items. Init registers the plugin event
 * handlers, then starts a coroutine that waits until PlayFabManager reports its IAP items
 * retrieved. The coroutine registers every catalog item ID as a consumable product and initialises
 * Unibill, and onBillerReady records readiness and reports it through the init callback. Purchase
 * keeps one pending callback at a time. The completion, cancel, deferral and failure handlers each
 * invoke that callback and clear it, which lets the next purchase start. Price and item lookups
 * search Unibill's purchasable items by ID.
 */
using GaltaRio.ToolBox.Framework;
using GaltaRio.ToolBox.Services;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace GaltaRio.TexasHoldem
{
    public class IAPManager : SingletonBehaviour<IAPManager>
    {
        bool m_bBillerReady;

        public enum PurchaseStatus
        {
            None,
            Sucess,
            Failed,
            Cancelled,
            InternalError,
        }

        public delegate void CallbackPurchase(PurchaseStatus a_ePurchaseStatus, PurchaseEvent a_purchasedEvent);
        public delegate void CallbackInit(bool a_bInitSuccess);


        /// <summary>
        /// Holds the callback of the purchase in flight; while it is non-null, further Purchase
        /// calls are ignored, so it doubles as the busy flag.
        /// </summary>
        CallbackPurchase m_CallbackPurchase;
        CallbackInit m_CallbackInitSuccess;

        public bool BillerReady
        {
            get
            {
                return m_bBillerReady;
            }
            private set
            {
                m_bBillerReady = value;
            }
        }

        public void Init(CallbackInit a_CallBack)
        {
            m_CallbackInitSuccess = a_CallBack;

            // If the inventory resource can't be loaded, the component is disabled and init
            // reports failure at once, before any handler is registered.
            if (Resources.Load("unibillInventory.json") == null)
            {
                Debug.LogError("You must define your purchasable inventory within the inventory editor!");
                gameObject.SetActive(false);
                a_CallBack(false);
                return;
            }
            //!< Register events
            Unibiller.onBillerReady += onBillerReady;
            Unibiller.onTransactionsRestored += onTransactionsRestored;
            Unibiller.onPurchaseCancelled += onCancelled;
            Unibiller.onPurchaseFailed += onFailed;
            Unibiller.onPurchaseCompleteEvent += onPurchased;
            Unibiller.onPurchaseDeferred += onDeferred;
            // The download events get handlers that do nothing, except that a download failure
            // logs its message.
            Unibiller.onDownloadProgressedEvent += (string item, int progress) => { };
            Unibiller.onDownloadFailedEvent += (string arg1, string arg2) => { Debug.LogError(arg2); };
            Unibiller.onDownloadCompletedEventString += (string obj, string dir) => { };

            //!< Initialize after IAP items are loaded from playfab
            StartCoroutine(InitializeUnibiller());
        }

        IEnumerator InitializeUnibiller()
        {
            //!< Wait till GDK data is fetched
            while (!SingletonBehaviour<PlayFabManager>.Instance.AreIAPItemsRetrieved)
            {
                // Polls once per frame until the PlayFab catalog is available.
                yield return new WaitForEndOfFrame();
            }

            //!< Build IAPs
            List<IAPItem> lstIAPs = SingletonBehaviour<PlayFabManager>.Instance.IAPs;

            // With no items, Unibiller.Initialise is never called, so onBillerReady never fires,
            // the init callback is not invoked and BillerReady stays false.
            if(lstIAPs.Count <= 0)
            {
                yield break;
            }


            List<Unibill.ProductDefinition> lstUnibillProducts = new List<Unibill.ProductDefinition>();
            foreach (IAPItem item in lstIAPs)
            {
                // Every item is registered as Consumable, so the same item can be bought
                // repeatedly.
                Unibill.ProductDefinition prodDef = new Unibill.ProductDefinition(item.CatalogItem.ItemId, PurchaseType.Consumable);
                lstUnibillProducts.Add(prodDef);
            }
            Unibiller.Initialise(lstUnibillProducts);
        }

        private void onBillerReady(UnibillState state)
        {
            UnityEngine.Debug.Log("onBillerReady: " + state); 

            // Any state other than SUCCESS counts as not ready.
            if (state == UnibillState.SUCCESS)
            {
                m_bBillerReady = true;
            }
            else
            {
                m_bBillerReady = false;
            }

            // The init callback is kept, so any later onBillerReady event reports again.
            if (m_CallbackInitSuccess != null)
            {
                m_CallbackInitSuccess(m_bBillerReady);
            }
        }
        public void Purchase(string a_strPurchasedItemID, CallbackPurchase aCallback)
        {
            // A null callback returns silently without starting a purchase.
            if (aCallback == null)
            {
                return;
            }

            // A purchase is already pending, so this request is dropped without calling its
            // callback.
            if (m_CallbackPurchase != null)
            {
                return;
            }

            // Before the biller is ready, the caller gets InternalError with a null event.
            if (!m_bBillerReady)
            {
                aCallback(PurchaseStatus.InternalError, null);
                return;
            }

            PurchasableItem item = getPurchasableItem(a_strPurchasedItemID);

            if (item != null)
            {
                // The callback is stored before the purchase starts so that the result handlers
                // can reach it.
                m_CallbackPurchase = aCallback;

                //!< Initiate Purchase
                Unibiller.initiatePurchase(item);
            }
            else
            {
                aCallback(PurchaseStatus.InternalError, null);
            }
        }

        public string getPurchasableItemPriceString(string a_strPurchasedItemID)
        {
            PurchasableItem item = getPurchasableItem(a_strPurchasedItemID);
            if (item != null)
            {
                return item.localizedPriceString;
            }

            return string.Empty;
        }

        public PurchasableItem getPurchasableItem(string a_strPurchasedItemID)
        {

            // Linear search that returns the first item whose Id matches, or null when none does.
            for (int i = 0; i < Unibiller.AllPurchasableItems.Length; i++)
            {
                if (Unibiller.AllPurchasableItems[i].Id == a_strPurchasedItemID)
                {
                    return Unibiller.AllPurchasableItems[i];
                }
            }

            return null;
        }

        public PurchasableItem getPurchasableItemByIndex(int a_iPurchasedItemIndex)
        {
            // An index outside 0 to PurchasableItemCount - 1 throws IndexOutOfRangeException.
            return Unibiller.AllPurchasableItems[a_iPurchasedItemIndex];
        }

        public int PurchasableItemCount
        {
            get
            {
                // Returns 0 before Unibill is initialised, so loops over the index range run zero
                // times.
                if (!Unibiller.Initialised)
                {
                    return 0;
                }

                return Unibiller.AllPurchasableItems.Length;
            }
        }

        private void onTransactionsRestored(bool success)
        {
        }
        private void onPurchased(PurchaseEvent e)
        {
            // The callback runs before the field is cleared, so a Purchase call made from inside
            // it is ignored.
            m_CallbackPurchase(PurchaseStatus.Sucess, e);
            m_CallbackPurchase = null;
        }
        private void onCancelled(PurchasableItem item)
        {
            // The callback is copied and the field cleared before the call, so the callback can
            // start a new purchase.
            CallbackPurchase callback = m_CallbackPurchase;

            m_CallbackPurchase = null;

            callback(PurchaseStatus.Cancelled, null);
        }

        private void onDeferred(PurchasableItem item)
        {
            // A deferred purchase is reported to the caller as Failed.
            m_CallbackPurchase(PurchaseStatus.Failed, null);
            m_CallbackPurchase = null;
        }

        private void onFailed(PurchasableItem item)
        {
            m_CallbackPurchase(PurchaseStatus.Failed, null);
            m_CallbackPurchase = null;
        }
    }
}
