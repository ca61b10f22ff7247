/// <summary>
/// Holds the player's two currency balances: a long and an int.
/// </summary>
public class User
{
    public long SoftCurrency;
    public int HardCurrency;
}
