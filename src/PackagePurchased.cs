/// <summary>
/// Plain holder for a purchase's price, count, bonus type and lives flag.
/// </summary>
public class PackagePurchased
{
    public int Price;
    public int Count;
    public BonusType BonusType;
    public bool Lives;

    public PackagePurchased()
    {
    }
}
