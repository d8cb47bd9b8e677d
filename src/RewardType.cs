/// <summary>
/// What a watched rewarded ad grants; AdManager.rewardType holds the value as an int, so the
/// order is fixed (1 is the spin-wheel coins, 4 an upgrade).
/// </summary>
public enum RewardType
{
    revive,
    spinWheel,
    collectChest,
    dablepaisa,
    upgrade
}
