using System;

[Serializable]
public class MoreData : Data
{
    public string Name;
    public string Description;
    public string ImageUrl;
    public string MoreUrl;

    public MoreData()
    {
    }

    public override string ToString()
    {
        return base.ToString() + string.Format("Name: {0}, Description: {1}, ImageUrl: {2}, MoreUrl: {3}",
                                                Name, Description, ImageUrl, MoreUrl);
    }
}
