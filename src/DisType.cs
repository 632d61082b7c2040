/// <summary>
/// Separates an Exception case (0) from a Disconnect case (1).
/// </summary>
public enum DisType
{
    Exception = 0,
    Disconnect = 1,
}
