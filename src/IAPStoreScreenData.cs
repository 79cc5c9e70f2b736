using System;

/// <summary>
/// Saved state of the store screen: the index of the store page shown.
/// </summary>
[Serializable]
public class IAPStoreScreenData
{
    public int currentCart;

    public IAPStoreScreenData()
    {
        currentCart = 0;
    }
}
