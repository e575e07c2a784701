using System;
using UnityEngine;

[Serializable]
public class CollectableData : Data
{
    [NonSerialized]
    protected Sprite icon;

    public string IconResource;
    public string Name;
    public string Description;
    public string SelectedMessage;
    public int Cost;
    public int Life;
    public bool IsBought;
    public bool IsEquipped;
    public bool IsSelectable;

    public CollectableData()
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

            icon = getIcon();

            return icon;
        }
    }

    public virtual void CheckBoughtAndEquipped()
    {
    }

    public override string ToString()
    {
        return base.ToString() + string.Format("IconResource: {0}, Name: {1}, Description: {2}, SelectedMessage: {3}, Cost: {4}, Life: {5}, IsBought: {6}, IsEquipped: {7}, IsSelectable: {8}",
                                                IconResource, Name, Description, SelectedMessage, Cost, Life, IsBought, IsEquipped, IsSelectable);
    }

    protected virtual Sprite getIcon()
    {
        return Resources.Load<Sprite>("Icons/" + IconResource);
    }
}
