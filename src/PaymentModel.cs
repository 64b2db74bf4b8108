/// <summary>
/// Lists three payment models, Free, Ads and Premium, in that order.
/// </summary>
public enum PaymentModel
{
    Free,
    Ads,
    Premium
}
