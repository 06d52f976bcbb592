using System;

public class IAPManager
{
    public static IAPManager Instance { get; } = new IAPManager();

    public IAPItemMaster IAPItemMaster { get; private set; }

    public bool IsInitialized { get; private set; }

    public void Purchase(string idUnityIAP)
    {
    }

    public void Restore(Action<bool> onRestore)
    {
    }
}
