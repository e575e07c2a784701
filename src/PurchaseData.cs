using System;
using UnityEngine;
using static KEY;

[Serializable]
public class PurchaseData : Data
{
    [NonSerialized]
    private Sprite icon;

    public string IconResource;
    public string Name;
    public string Currency;
    public float Price;
    public int Coins;

    public InAPP_ITEM ItemKey;


    public PurchaseData()
    {
    }

    public Sprite Icon
    {
        get
        {
            if(icon != null)
            {
                return icon;
            }

            icon = Resources.Load<Sprite>("Icons/" + IconResource);

            return icon;
        }
    }

    public override string ToString()
    {
        return base.ToString() + string.Format("IconResource: {0}, Name: {1}, Currency: {2}, Price: {3}, Coins: {4}, Item Key {5}",
                                                IconResource, Name, Currency, Price, Coins, ItemKey);
    }
}
