/*
 * A skin collectable whose bought and equipped flags come from the store's owned value for
 * OwnedItem; its icon is its sprite.
 */
using UnityEngine;
public class PlayerSkinData : CollectableData
{
    
    protected Sprite sprite;
    public OWN.SKIN OwnedItem;

    #region Methods

    public PlayerSkinData() : base()
    {
    }

    public override void CheckBoughtAndEquipped()
    {
        
            	 	IsBought    = ( (INTRASERVICE.Owned_StoreList(this.OwnedItem)>0) ); // 0 : not owned | 1 : owned 
            	  
            	  IsEquipped    = ( (INTRASERVICE.Owned_StoreList(this.OwnedItem)>1) ); // 1 : non equiped | 2 : equiped 

        // Changed is called only after both flags have been set.
        Changed();                      
    }

    public override string ToString()
    {
        return base.ToString() + string.Format("OwnedItem : {0}", OwnedItem);
    }

    #endregion
    #region Implementation

    protected override Sprite getIcon()
    {
        return sprite;
    }
    #endregion
}
