namespace DranoTor.Enums
{
    /// <summary>
    /// The page that put a line into the local Siparis_Model table; stored as an int, so the order stays fixed.
    /// </summary>
    public enum EkleyenSayfa
    {
        SarfCikisi,
        FireCikisi,
        SatisFisi,
        DepolarArasiSevk
    }
}
