// Stand-in for the company's web API server (api/EkoYeni), written for this project.
namespace EkoServer.Rows;

/// <summary>Kinds of stock movement (StokHareket.Tip) and customer movement (CariHareket.Tip).</summary>
public static class HareketTip
{
    // stock: in = GirisDepo set, out = CikisDepo set, transfer = both
    public const string Alis = "Alis", Satis = "Satis", SatisIade = "SatisIade", AlisIade = "AlisIade", Transfer = "Transfer",
        Sarf = "Sarf", Fire = "Fire", Uretim = "Uretim", UretimeCikis = "UretimeCikis", FasonaCikis = "FasonaCikis", FasondanGiris = "FasondanGiris",
        SayimFazla = "SayimFazla", SayimEksik = "SayimEksik";
    // customer: Borc raises what the customer owes us, Alacak lowers it
    public const string SatisFaturasi = "SatisFaturasi", AlisFaturasi = "AlisFaturasi", SatisIadeFaturasi = "SatisIadeFaturasi",
        AlisIadeFaturasi = "AlisIadeFaturasi", Tahsilat = "Tahsilat", Odeme = "Odeme", Cek = "Cek", Senet = "Senet";
}

/// <summary>A stock movement line. Miktar is in the stock's base unit; Tutar = Miktar * BirimFiyat (VAT excluded); Kdv is the VAT amount.
/// Stock in a warehouse = sum of Miktar entering it (GirisDepo) − sum leaving it (CikisDepo).</summary>
public sealed class StokHareket
{
    public int Id { get; set; }
    public DateTime Tarih { get; set; }
    public string EvrakSeri { get; set; } = "";
    public int EvrakSira { get; set; }
    public string Tip { get; set; } = "";
    public string StokKodu { get; set; } = "";
    public int? GirisDepo { get; set; }
    public int? CikisDepo { get; set; }
    public double Miktar { get; set; }
    public double BirimFiyat { get; set; }
    public double Tutar { get; set; }
    public double Kdv { get; set; }
    public string? CariKodu { get; set; }
    public string? PersonelKodu { get; set; }
    public string? PartiKodu { get; set; }
    public int? LotNo { get; set; }
    public string? Beden { get; set; }
    public string? Renk { get; set; }
    /// <summary>true: invoiced (fatura); false: dispatch note (irsaliye) only.</summary>
    public bool Faturali { get; set; } = true;
    public string? SiparisGuid { get; set; }
    public string? SorumlulukMerkezi { get; set; }
    public string? Aciklama { get; set; }

    /// <summary>The app's (Mikro) document type code: 0 depo çıkış fişi, 1 çıkış irsaliyesi, 2 depo transfer fişi, 3 giriş faturası,
    /// 4 çıkış faturası, 12 depo giriş fişi, 13 giriş irsaliyesi.</summary>
    public int EvrakTipKodu => Tip switch
    {
        HareketTip.Satis or HareketTip.AlisIade => Faturali ? 4 : 1,
        HareketTip.Alis or HareketTip.SatisIade => Faturali ? 3 : 13,
        HareketTip.Transfer => 2,
        HareketTip.Uretim or HareketTip.FasondanGiris or HareketTip.SayimFazla => 12,
        _ => GirisDepo != null && CikisDepo == null ? 12 : 0,
    };
}

/// <summary>A customer movement. Balance (what the customer owes) = sum Borc − sum Alacak, per currency (0 TL, 1 USD, 2 EUR).</summary>
public sealed class CariHareket
{
    public int Id { get; set; }
    public DateTime Tarih { get; set; }
    public string EvrakSeri { get; set; } = "";
    public int EvrakSira { get; set; }
    public string Tip { get; set; } = "";
    public string CariKodu { get; set; } = "";
    public double Borc { get; set; }
    public double Alacak { get; set; }
    public byte DovizCinsi { get; set; }
    public string? KasaKodu { get; set; }
    public string? BankaKodu { get; set; }
    public string? PersonelKodu { get; set; }
    public DateTime? Vade { get; set; }
    public string? Aciklama { get; set; }
}

/// <summary>An order (Siparisler) or an offer (Teklifler). Tip: "Alinan" (from a customer) or "Verilen" (to a supplier).
/// Durum: "Bekleyen", "Onaylanan", "Tamamlanan".</summary>
public sealed class Siparis
{
    public string Guid { get; set; } = "";
    public string Tip { get; set; } = "Alinan";
    public string EvrakSeri { get; set; } = "";
    public int EvrakSira { get; set; }
    public DateTime Tarih { get; set; }
    public string CariKodu { get; set; } = "";
    public int DepoNo { get; set; }
    public string? PersonelKodu { get; set; }
    public string Durum { get; set; } = "Bekleyen";
    public int OdemePlaniNo { get; set; }
    public byte DovizCinsi { get; set; }
    public string? Aciklama { get; set; }
    public List<SiparisSatir> Satirlar { get; set; } = [];

    public double Tutar => Satirlar.Sum(s => s.Tutar);
}

/// <summary>An order/offer line: Miktar ordered, TeslimMiktar delivered so far (base unit), BirimFiyat VAT excluded.</summary>
public sealed class SiparisSatir
{
    public string StokKodu { get; set; } = "";
    public double Miktar { get; set; }
    public double TeslimMiktar { get; set; }
    public double BirimFiyat { get; set; }
    public int KdvOrani { get; set; }
    public string? Beden { get; set; }
    public string? Renk { get; set; }

    public double Tutar => Miktar * BirimFiyat;
    public double Kalan => Math.Max(0, Miktar - TeslimMiktar);
}
