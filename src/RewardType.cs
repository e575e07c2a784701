public enum RewardType
{
    Coins
}
