// Stand-ins for the analytics service (prints each design event) and the app store's billing (answers
// every purchase unpaid; paid is internal, for a test's own call alone).
using System;

public static class Analytics
{
    public static void DesignEvent(string eventName) => Console.WriteLine("design event " + eventName);
}

public static class Billing
{
    internal static bool paid;

    public static bool Purchase(string productId)
    {
        Console.WriteLine("purchase " + productId + (paid ? ": paid" : ": unpaid"));
        return paid;
    }
}
