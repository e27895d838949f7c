namespace DranoTor.Enums
{
    /// <summary>
    /// Currency of an analysis: TL, USD, EUR or UPB (the customer's own currency); sent to the server by name.
    /// </summary>
    public enum ParaBirimi
    {
        TL,
        USD,
        EUR,
        UPB
    }
}
