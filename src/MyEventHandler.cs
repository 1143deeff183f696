/*
 * Passes Android plugin callbacks on to game singletons. A successful sign-in starts cloud setup,
 * loaded state bytes go to PluginScript, and purchases become transaction calls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using AndroidPlugin;
using AndroidPlugin.Inapp;

public class MyEventHandler : EventHandler {

    public override void Mmusia_AppOfTheDayReady(string key)
    {
        // Skipped when no AppOfTheDayU5 instance exists.
        if (AppOfTheDayU5.Instance)
            AppOfTheDayU5.Instance.AppOfTheDayReady(key);

    }
    
    public override void GameServices_onSignInSucceeded()
    {
        PluginScript.Instance.initCloud();
    }

    public override void GameServices_onStateLoaded(int statusCode, int stateKey, byte[] data)
    {
        PluginScript.Instance.DataCloud(data);
    }

    public override void Inapp_onPurchaseDetails(List<PurchaseDetails> data)
    {
        if (data == null)
            return;

        // Each entry in the list goes through the same path as a single purchase.
        for (int i = 0; i < data.Count; i++)
            Inapp_onPurchase(data[i]);
    }
    public override void Inapp_onPurchase(PurchaseDetails data)
    {
        if (data == null)
            return;

        // Only a purchaseState of "0" counts as bought; every other value is reported as failed.
        if (data.purchaseState == "0")
            PluginScript.Instance.transaction(false, PluginProps.InAppType.InAppBuyed, data.productId);
        else
            PluginScript.Instance.transaction(false, PluginProps.InAppType.InAppFailed, data.productId);
    }
}
