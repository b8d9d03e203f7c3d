/// <summary>
/// A plain data holder for a store entry's title, price and promo flag, with a category enum.
/// </summary>
public class StoreObject
{
    public string Title;
    public float Price;
    public bool Promo;

    public enum Type
    {
        stamina, cash, coin, season
    }
}
