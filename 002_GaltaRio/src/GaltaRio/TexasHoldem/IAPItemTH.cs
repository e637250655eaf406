/*
 * Extension methods that read a store item's display and pricing values from its catalog entry,
 * its custom data dictionary and the billing manager's list of purchasable items.
 */
using UnityEngine;
using GaltaRio.ToolBox.Services;
using GaltaRio.ToolBox.Framework;
using GaltaRio.ToolBox;

namespace GaltaRio.TexasHoldem
{
    public static class IAPItemTH
    {
        const string KEY_THUMBNAIL = "thumbnail";
        const string KEY_HEADING = "heading";
        const string KEY_ISBESTVALUE = "bestvalue";
        const string KEY_PFXCOLOR = "pfxcolor";
        const string KEY_ORDERINDEX = "orderindex";
        const string KEY_BUNDLED_VIRTUAL_CURRENCY = "CH";


        public static string GetThumbnailURL(this IAPItem a_item)
        {
            return a_item.CatalogItem.ItemImageUrl;
        }

        public static string GetHeadingText(this IAPItem a_item)
        {
            return a_item.CustomData[KEY_HEADING].ToString();
        }

        /// <summary>
        /// Any text that bool.TryParse rejects gives false instead of an error, so only a stored
        /// "true" (in any letter case) marks the item as best value.
        /// </summary>
        public static bool GetBestValueFlag(this IAPItem a_item)
        {
            bool status;
            return bool.TryParse(a_item.CustomData[KEY_ISBESTVALUE].ToString(), out status)? status : false;
        }

        public static string GetLocalizedPriceString(this IAPItem a_item)
        {
            // The price comes from the billing layer, looked up by catalog item ID, so it depends
            // on IAPManager having been initialised with the same IDs.
            return SingletonBehaviour<IAPManager>.Instance.getPurchasableItem(a_item.CatalogItem.ItemId).localizedPriceString;
        }

        public static long GetChips(this IAPItem a_item)
        {
            // The chip amount is the bundled virtual currency stored under the currency code key.
            return a_item.CatalogItem.Bundle.BundledVirtualCurrencies[KEY_BUNDLED_VIRTUAL_CURRENCY];
        }

        public static int GetOrderIndex(this IAPItem a_item)
        {
            int orderIndex;
            // Items without a parsable order index sort by chip count instead; for example, a
            // missing or "abc" value on a 5000-chip bundle gives 5000.
            if(a_item.CustomData.ContainsKey(KEY_ORDERINDEX) && int.TryParse(a_item.CustomData[KEY_ORDERINDEX].ToString(), out orderIndex))
            {
                return orderIndex;
            }
            else
            {
                return (int)GetChips(a_item);
            }
        }


        public static Color PFXColor(this IAPItem a_item)
        {
            // The stored hex text is turned into a Color by the ToColor string extension.
            string hexColor = a_item.CustomData[KEY_PFXCOLOR].ToString();
            return hexColor.ToColor();
        }
    }
}
