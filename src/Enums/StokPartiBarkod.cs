namespace DranoTor.Enums
{
    /// <summary>
    /// How a stock line is looked up: by stock code, by lot or by barcode.
    /// </summary>
    public enum StokPartiBarkod
    {
        Stok,
        Parti,
        Barkod
    }
}
