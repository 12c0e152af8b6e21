/// <summary>
/// Asks PromoManager for the promo and is told when it closes.
/// </summary>
public interface IShowPromo
{
    void OnPromoClosed();
}
