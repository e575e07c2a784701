using System;

[Serializable]
public class RewardData : Data
{
    public RewardType Type;
    public string Message;
    public float Weight;
    public int Coins;


    public RewardData()
    {
    }

    public override string ToString()
    {
        return base.ToString() + string.Format("Type: {0}, Message: {1}, Weight: {2}, Coins: {3}",
                                                Type.ToString(), Message, Weight, Coins);
    }
}
