/*
 * Wraps a PlayFab CatalogItem and parses its CustomData JSON string into a string-keyed dictionary
 * with Json.Deserialize; CustomData stays unset until LoadCustomData runs.
 */
#define SIMPLE_JSON
using System;
using System.Collections.Generic;


using PlayFab;
using PlayFab.ClientModels;

using UnityEngine;

using GaltaRio.ToolBox.Utilities;

namespace  GaltaRio.ToolBox.Services
{
    public class IAPItem
    {
        public CatalogItem CatalogItem { get; set; }
        public Dictionary<String, System.Object> CustomData { get; private set; }

        public void LoadCustomData()
        {
            CustomData = (Dictionary<string, object>)Json.Deserialize(CatalogItem.CustomData);

             if (CustomData != null)
             foreach (var kv in CustomData)
             {
             }
        }
    }
}
