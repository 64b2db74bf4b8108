/// <summary>
/// Lists purchase outcomes; None comes first, so it is the default value before any result is set.
/// </summary>
public enum PurchaseResult
{
    None,
    Purchased,
    Failed
}
