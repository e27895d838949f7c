// Stand-in for the company's web API server (api/EkoYeni), written for this project.
namespace EkoServer.Rows;

/// <summary>A stock item. Birimler[0] is the base unit (Katsayi 1); quantities in movements are in the base unit.
/// SatisFiyatlari[i] is the sale price of price list i+1 (1 perakende, 2 toptan, 3 kurumsal), per base unit, VAT excluded.</summary>
public sealed class Stok
{
    public string Kodu { get; set; } = "";
    public string Adi { get; set; } = "";
    public string? AnaGrupKodu { get; set; }
    public string? AltGrupKodu { get; set; }
    public List<Birim> Birimler { get; set; } = [];
    public List<Barkod> Barkodlar { get; set; } = [];
    public List<double> SatisFiyatlari { get; set; } = [];
    public double AlisFiyati { get; set; }
    public double Maliyet { get; set; }
    public int KdvOrani { get; set; }
    public double MinSeviye { get; set; }
    public byte DovizCinsi { get; set; }
    public List<string> Bedenler { get; set; } = [];
    public List<string> Renkler { get; set; } = [];

    public string Birim1 => Birimler.Count > 0 ? Birimler[0].Adi : "ADET";
    public double SatisFiyati(int liste) => liste >= 1 && liste <= SatisFiyatlari.Count ? SatisFiyatlari[liste - 1] : SatisFiyatlari.FirstOrDefault();
}

/// <summary>A unit of a stock: Katsayi base units make one.</summary>
public sealed class Birim
{
    public string Adi { get; set; } = "";
    public double Katsayi { get; set; } = 1;
}

/// <summary>A barcode of a stock, for one unit (1-based BirimNo) and optionally one size/colour variant.</summary>
public sealed class Barkod
{
    public string Kodu { get; set; } = "";
    public int BirimNo { get; set; } = 1;
    public string? Beden { get; set; }
    public string? Renk { get; set; }
}

/// <summary>A lot (parti) of a stock.</summary>
public sealed class Parti
{
    public string StokKodu { get; set; } = "";
    public string PartiKodu { get; set; } = "";
    public int LotNo { get; set; }
}

/// <summary>A warehouse.</summary>
public sealed class Depo
{
    public int No { get; set; }
    public string Adi { get; set; } = "";
}
