/// <summary>
/// Serializable pairing of a coin amount with a purchase ID.
/// </summary>
[System.Serializable]
public class PurchasableObject
{
    public int currencyAmount = 1000;
    public string purchasingID = "consumable1";
}
