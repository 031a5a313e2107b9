// Stand-in for the app store's billing plugin that IAPIntegration talks to. No store is reached:
// it answers every purchase and restore as unpaid, through the receiver object's
// ProductFailedPurchase, as the plugin sends its answers. Only a test's own call to AnswerPaid
// makes it answer paid.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AppStore
{
    static string receiver;
    static bool paid;
    static List<string> asked = new List<string>();

    /// <summary>
    /// For tests only: the answers that follow are paid (true) or unpaid (false).
    /// </summary>
    public static void AnswerPaid(bool answerPaid)
    {
        paid = answerPaid;
    }

    /// <summary>
    /// Connects the plugin; its answers go to the object of that name. Billing is supported.
    /// </summary>
    public static void Init(string receiverObject)
    {
        receiver = receiverObject;
        Console.WriteLine("AppStore Init(" + receiverObject + ")");
        Answer("IAPIsSupported", "true");
    }

    public static void Purchase(string productId)
    {
        Console.WriteLine("AppStore Purchase(" + productId + ")");
        if (!asked.Contains(productId))
        {
            asked.Add(productId);
        }
        Answer(paid ? "ProductPurchased" : "ProductFailedPurchase", productId);
    }

    /// <summary>
    /// Answers for each product this store has been asked about.
    /// </summary>
    public static void Restore()
    {
        Console.WriteLine("AppStore Restore()");
        foreach (string productId in asked.ToArray())
        {
            Answer(paid ? "ProductPurchased" : "ProductFailedPurchase", productId);
        }
    }

    static void Answer(string method, string argument)
    {
        GameObject target = GameObject.Find(receiver);
        if (target != null)
        {
            target.SendMessage(method, argument);
        }
    }
}
