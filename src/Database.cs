using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static CTE;
using static KEY;

public class Database : Service<Database>
{
    public PlayerSkinData SelectedPlayerSkin;

    public List<CollectableData> Collectables = new List<CollectableData>();
    public List<PurchaseData> Purchases = new List<PurchaseData>();
    public List<RewardData> Rewards = new List<RewardData>();
    public List<MoreData> Moregames = new List<MoreData>();
    public List<PhotoData> Photos = new List<PhotoData>();

    public System.Action OnMoregamesReady;

    protected virtual void Awake()
    {
        Purchases.Add(new PurchaseData { Name = "50 coins", Coins = 50, Currency = "$", Price = 0, Id = "watchvideo", IconResource = "watchvideo" });
        Purchases.Add(new PurchaseData { Name = "1500 Coins", ItemKey = InAPP_ITEM.sb_coins_tier1,       Coins = 1500,  Currency = "$", Price = 0.99f, Id = "coins1500",  IconResource = "buycoins1" });
        Purchases.Add(new PurchaseData { Name = "5000 Coins", ItemKey = InAPP_ITEM.sb_coins_tier3,       Coins = 5000,  Currency = "$", Price = 2.99f, Id = "coins5000",  IconResource = "buycoins3" });
        Purchases.Add(new PurchaseData { Name = "12500 Coins", ItemKey = InAPP_ITEM.sb_coins_tier6,      Coins = 12500, Currency = "$", Price = 5.99f, Id = "coins12500", IconResource = "buycoins6" });
        Purchases.Add(new PurchaseData { Name = "Restore Purchases", Id = "restorepurchases", IconResource = "restorepurchases" });

        foreach (OWN.SKIN skin in System.Enum.GetValues(typeof(OWN.SKIN)))
        {
            Collectables.Add(new PlayerSkinData { Id = skin.ToString(), OwnedItem = skin, Name = skin.ToString(), Description = "A new look for the bat.", Cost = (int)skin * 500, IconResource = skin.ToString() });
        }

        StartCoroutine(getMoregames());

        INTRASERVICE.DelegatePurchase += onPurchased;
    }

    protected virtual void Start()
    {
        for(int i = 0; i < Collectables.Count; i++)
        {
            Collectables[i].CheckBoughtAndEquipped();
        }
    }

    private IEnumerator getMoregames()
    {
        while(!INTRASERVICE.Ajax_IsReady())
        {
            yield return null;
        }

        var app_info = INTRASERVICE.GetAppPromoInfo();

        foreach(var info in app_info.Values)
        {
            Moregames.Add(new MoreData { Name = info.descr, ImageUrl = info.url_icon, MoreUrl = info.url_site });
        }

        if(OnMoregamesReady != null)
        {
            OnMoregamesReady();
        }
    }

    private void onPurchased(InAPP_CODE code, InAPP_ITEM item)
    {
        if(code == InAPP_CODE.CB_STORE_REDEEM)
        {
            for(int i = 0; i < Collectables.Count; i++)
            {
                Collectables[i].CheckBoughtAndEquipped();
                Collectables[i].Changed();
            }
        }
    }
}
