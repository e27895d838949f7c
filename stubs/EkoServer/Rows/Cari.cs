// Stand-in for the company's web API server (api/EkoYeni), written for this project.
namespace EkoServer.Rows;

/// <summary>A customer/supplier (cari). DovizCinsi: 0 TL, 1 USD, 2 EUR. SatisFiyatListesi: the 1-based index into a stock's SatisFiyatlari.</summary>
public sealed class Cari
{
    public string Kodu { get; set; } = "";
    public string Adi { get; set; } = "";
    public string? Telefon { get; set; }
    public string? Email { get; set; }
    public string? BolgeKodu { get; set; }
    public string? GrupKodu { get; set; }
    /// <summary>The sales rep's Personel.Kodu.</summary>
    public string? TemsilciKodu { get; set; }
    public string? UlkeKodu { get; set; }
    public string? IlKodu { get; set; }
    public string? IlceKodu { get; set; }
    public string? VergiDairesiKodu { get; set; }
    public string? VergiNo { get; set; }
    public List<Adres> Adresler { get; set; } = [];
    public int OdemePlaniNo { get; set; }
    public int SatisFiyatListesi { get; set; } = 1;
    public byte DovizCinsi { get; set; }
    public DateTime KayitTarihi { get; set; }
}

/// <summary>An address of a customer, with its location (0,0 when unknown).</summary>
public sealed class Adres
{
    public string Metin { get; set; } = "";
    public double Enlem { get; set; }
    public double Boylam { get; set; }
}

/// <summary>A staff member (personel); sales reps are the ones customers name as TemsilciKodu.</summary>
public sealed class Personel
{
    public string Kodu { get; set; } = "";
    public string Adi { get; set; } = "";
    public string Soyadi { get; set; } = "";
}

/// <summary>A code/name lookup row: regions, customer groups, main groups, sub groups (UstKodu = main group),
/// cities, districts (UstKodu = city), countries, tax offices, expense types, responsibility centres,
/// cash boxes and banks (DovizCinsi).</summary>
public sealed class Kod
{
    public string Kodu { get; set; } = "";
    public string Adi { get; set; } = "";
    public string? UstKodu { get; set; }
    public byte DovizCinsi { get; set; }
}

/// <summary>A payment plan; OrtGun is its average due in days.</summary>
public sealed class OdemePlani
{
    public int No { get; set; }
    public string Kodu { get; set; } = "";
    public string Adi { get; set; } = "";
    public int OrtGun { get; set; }
}
