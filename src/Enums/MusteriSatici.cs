namespace DranoTor.Enums
{
    /// <summary>
    /// Whether a customer analysis looks at the customer as buyer or as seller; sent to the server by name.
    /// </summary>
    public enum MusteriSatici
    {
        Musteri,
        Satici
    }
}
