namespace DranoTor.Enums
{
    /// <summary>
    /// The ageing column of a customer analysis; sent to the server by name.
    /// </summary>
    public enum Yaslandirma
    {
        Bakiye,
        GecikenBakiye,
        AOVade,
        Siparis,
        Irsaliye,
        Konsinye,
        Cek,
        Senet,
        Diger
    }
}
