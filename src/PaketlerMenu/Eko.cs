/*
 * Turns a page key string into a navigation. SayfaAc parses the key into SAYFALAR and asks
 * SayfaOlustur for a new page instance. It pushes that page, or hands the original key to the Eko1
 * base when no page is built. SayfaOlustur is a plain key-to-constructor table. A few entries pass
 * fixed strings or static values into the page. The textile entries also set a static flag before
 * building the shared page. Nothing is cached, so every call builds a new page object.
 */
using DranoTor.Enums;
using System;
using Xamarin.Forms;

namespace DranoTor.PaketlerMenu
{
    /// <summary>
    /// The first page of the main carousel: the module tiles classlist[0..8] (Eko1 shows the next
    /// nine). Its SayfaAc also opens the customer module, the data refresh and every page key
    /// that the side menu's quick access passes.
    /// </summary>
    public class Eko : Eko1
    {
        /// <summary>
        /// The Eko1 base constructor runs first. The only thing this constructor adds is setting
        /// the inherited IlkModul to 0.
        /// </summary>
        public Eko(string _AcilacakSayfa)
        {
            IlkModul = 0;
        }

        /// <summary>
        /// Example: "MOBIL_CARI" parses, SayfaOlustur returns a CariMenu built with KullaniciModel,
        /// and that page is pushed. "abc" fails to parse, so sayfa stays at the default, which has
        /// no case below, and base.SayfaAc receives "abc" unchanged.
        /// </summary>
        public override async void SayfaAc(string ClassId)
        {
            // Fallback key for any text that does not parse. SayfaOlustur has no case for it, so
            // such keys always reach the base class.
            SAYFALAR sayfa = SAYFALAR.MOBIL_VERIGUNCELLE;
            try
            {
                // Enum.Parse is case-sensitive. It throws on null, empty or unknown names, and the
                // empty catch swallows that. A numeric string such as "9999" parses to that number
                // even when no member has it; it then matches no case and also goes to the base.
                sayfa = (SAYFALAR)Enum.Parse(typeof(SAYFALAR), ClassId);
            }
            catch (Exception)
            {
            }

            Page Sayfa = SayfaOlustur(sayfa);
            // Null means this page has no entry for the key. The original ClassId string, not the
            // parsed value, goes to the base, so keys that failed to parse still arrive intact.
            if (Sayfa == null)
            {
                base.SayfaAc(ClassId);
                return;
            }
            // Pushed onto this page's own navigation stack, so the back button returns here.
            await Navigation.PushAsync(Sayfa);
        }

        /// <summary>
        /// Returns a new page for the keys listed and null for every other key. MOBIL_CARI is the
        /// only entry that hands the logged-in KullaniciModel to its page. Adding a key here is
        /// enough for both the tiles and quick access, because both go through SayfaAc.
        /// </summary>
        Page SayfaOlustur(SAYFALAR sayfa)
        {
            switch (sayfa)
            {
                case SAYFALAR.MOBIL_CARI: return new Cari.CariMenu(KullaniciModel);
                case SAYFALAR.MOBIL_CARI_CariEkle: return new Cari.CariEkle();
                case SAYFALAR.MOBIL_CARI_CariAnaliz: return new Cari.CariAnalizV2();

                // MOBIL_PLASIYER_PlasiyerSatisRaporu and MOBIL_RAPOR_PersonelSatis both build the
                // same PersonelSatisRapor with an empty argument.
                case SAYFALAR.MOBIL_PLASIYER_PlasiyerSatisRaporu: return new Rapor.PersonelRaporu.PersonelSatisRapor("");
                case SAYFALAR.MOBIL_PLASIYER_Ziyaret: return new Plasiyer.Ziyaret();
                case SAYFALAR.MOBIL_PLASIYER_IsBaslat: return new Plasiyer.IsBaslat();
                case SAYFALAR.MOBIL_PLASIYER_IsBitir: return new Plasiyer.IsBitir();
                case SAYFALAR.MOBIL_PLASIYER_PrimRaporu: return new Plasiyer.PrimRaporu();
                case SAYFALAR.MOBIL_PLASIYER_StokDetayliPrimRaporu: return new Plasiyer.StokDetaylıPrimRaporu();
                case SAYFALAR.MOBIL_PLASIYER_SatisveTahsilatRaporu: return new Plasiyer.SatisveTahsilatRaporu();
                case SAYFALAR.MOBIL_PLASIYER_SatisveStokDetayliTahsilatRaporu: return new Plasiyer.SatisveStokDetayliTahsilatRaporu();
                case SAYFALAR.MOBIL_PLASIYER_SatisveDetayliTahsilatRaporu: return new Plasiyer.SatisveDetaylıTahsilatRaporu();

                case SAYFALAR.MOBIL_PATRON_PlasiyerPrimRaporu: return new Patron.Patron.PlasiyerPrim();
                case SAYFALAR.MOBIL_PATRON_PlasiyerStokDetayliPrimRaporu: return new Patron.Patron.PlasiyerStokDetayliPrim();
                case SAYFALAR.MOBIL_PATRON_PlasiyerSatisveTahsilatRaporu: return new Patron.Patron.PlasiyerSatisveTahsilat();
                case SAYFALAR.MOBIL_PATRON_PlasiyerSatisveStokDetayliTahsilatRaporu: return new Patron.Patron.PlasiyerSatisveStokDetayliTahsilat();
                case SAYFALAR.MOBIL_PATRON_PlasiyerSatisveDetayliTahsilatRaporu: return new Patron.Patron.PlasiyerSatisveDetayliTahsilat();
                case SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanUrunler: return new Patron.Patron.SatisMiktarinaGoreEnCokSatilanUrunler();
                case SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanUrunlerBedenDetayli: return new Patron.Patron.SatisMiktarinaGoreEnCokSatilanUrunlerBedenDetayli();
                case SAYFALAR.MOBIL_PATRON_KarOraninaGoreEnCokSatilanUrunler: return new Patron.Patron.KarOranlarinaGoreEnCokSatilanUrunler();
                case SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnCokSatilanIlk100Urun: return new Patron.Patron1.SatisMiktarinaGoreEnCokSatilan();
                case SAYFALAR.MOBIL_PATRON_SatisMiktarinaGoreEnAzSatilanIlk100Urun: return new Patron.Patron1.SatisMiktarinaGoreEnAzSatilan();
                case SAYFALAR.MOBIL_PATRON_SatisDegerineGoreEnCokSatilanIlk100Urun: return new Patron.Patron1.SatisFiyatinaGoreEnCokSatilan();
                case SAYFALAR.MOBIL_PATRON_SatisDegerineGoreEnAzSatilanIlk100Urun: return new Patron.Patron1.SatisFiyatinaGoreEnAzSatilan();
                case SAYFALAR.MOBIL_PATRON_SatisFiyatiMaliyetindenDusukStoklarRaporu: return new Patron.Patron1.SatisFiyatiMaliyetindenDusukStoklar();
                case SAYFALAR.MOBIL_PATRON_EksiSeviyeyeDusenStoklarRaporu: return new Patron.Patron1.EksiSeviyeyeDusenler();
                case SAYFALAR.MOBIL_PATRON_HareketGormeyenStoklarRaporu: return new Patron.Patron1.HareketGormeyenStoklar();
                case SAYFALAR.MOBIL_PATRON_FifoDuraganMallarRaporu: return new Patron.Patron1.FifoDuraganMallar();
                case SAYFALAR.MOBIL_PATRON_StokMaliyetRaporu: return new Patron.Patron2.StokMaliyet();

                case SAYFALAR.MOBIL_URETIM_UretimeCikisFisi: return new Uretim.UretimeCikisFisi();
                case SAYFALAR.MOBIL_URETIM_UrunGirisFisi: return new Uretim.UrunGirisFisi();
                case SAYFALAR.MOBIL_URETIM_UretimdenIadeGirisFisi: return new Uretim.UretimdenİadeGirisFisi();
                case SAYFALAR.MOBIL_URETIM_UretimeIadeCikisFisi: return new Uretim.UretimeİadeCikisFisi();
                case SAYFALAR.MOBIL_URETIM_FasonaCikisFisi: return new Uretim.FasonaCikisFisi();
                case SAYFALAR.MOBIL_URETIM_FasondanGirisFisi: return new Uretim.FasondanGirisFisi();
                case SAYFALAR.MOBIL_URETIM_FasondanIadeGirisFisi: return new Uretim.FasondanIadeGirisFisi();
                case SAYFALAR.MOBIL_URETIM_IadeCikisFisi: return new Uretim.IadeCikisFisi();

                case SAYFALAR.MOBIL_STOK_StokBilgisi: return new FiyatGor.FiyatGor("");
                case SAYFALAR.MOBIL_STOK_StokSayimaDevam: return new Stok.MOBIL_Stok_StokSayimaDevam("");
                // Each count starts with a new, empty SayimaDevam object rather than one kept from
                // an earlier visit.
                case SAYFALAR.MOBIL_STOK_StokSayim: return new Stok.MOBIL_Stok_StokSayim(new Modull.SayimaDevam());
                case SAYFALAR.MOBIL_STOK_StokEkle: return new StokEkleme.StokEkle1("");

                // The fixed strings "SatisMenu", "SatinAlmaMenu", "Pro" and "Uretim" are passed as
                // the pages' constructor arguments exactly as written.
                case SAYFALAR.MOBIL_SATIS_PlanliSatis: return new Satis.PlanliSatis.PlanliSatis1("SatisMenu");
                case SAYFALAR.MOBIL_SATIS_PlansizSatis: return new Satis.PlansizSatis.PlansizSatis1("SatisMenu");
                case SAYFALAR.MOBIL_SATIS_AlinanSiparis: return new Satis.AlinanSiparis.SiparisUrunEkleme();
                case SAYFALAR.MOBIL_SATIS_Iade: return new Satis.Iade.Iade1("SatisMenu");

                // SatinAlmaMenu.sayfa_adi is a static value read at the moment the page is built,
                // so it reflects whatever last set it.
                case SAYFALAR.MOBIL_SATINALMA_PlanliMalKabul: return new SatinAlma.PlanliMalKabul.PlanliMalKabul1(SatinAlma.SatinAlmaMenu.sayfa_adi);
                case SAYFALAR.MOBIL_SATINALMA_PlansizMalKabul: return new SatinAlma.PlansizMalKabul.PlansizMalKabul1("SatinAlmaMenu");
                case SAYFALAR.MOBIL_SATINALMA_VerilenSiparis: return new SatinAlma.VerilenSiparis.SiparisUrunEkleme();
                case SAYFALAR.MOBIL_SATINALMA_Iade: return new SatinAlma.Iade.SatinIade1("SatinAlmaMenu");

                case SAYFALAR.MOBIL_FINANS_Tahsilat: return new Finans.Tahsilat("Pro");
                case SAYFALAR.MOBIL_FINANS_Odeme: return new Finans.Odeme("Pro");

                case SAYFALAR.MOBIL_DEPO_DepolarArasiSevk: return new UretimDepo.DepolarArasiSevk.DepoArasiSevk2("Uretim");
                case SAYFALAR.MOBIL_DEPO_SarfCikisi: return new UretimDepo.SarfCikisi.Sarf2("Uretim");
                case SAYFALAR.MOBIL_DEPO_FireCikis: return new UretimDepo.FireCikisi.Fire2("Uretim");
                case SAYFALAR.MOBIL_DEPO_SatisFisi: return new UretimDepo.SatisFisi.SatisFisi2("Uretim");
                case SAYFALAR.MOBIL_DEPO_EtiketYazdir: return new Etiket.StokEkleme();

                case SAYFALAR.MOBIL_RAPOR_Cariler: return new Rapor.CarilerRaporu.Cariler1();
                case SAYFALAR.MOBIL_RAPOR_Stoklar: return new Rapor.StokRaporu.Stoklar1();
                case SAYFALAR.MOBIL_RAPOR_Siparisler: return new Siparisler.Siparis1();
                case SAYFALAR.MOBIL_RAPOR_PersonelSatis: return new Rapor.PersonelRaporu.PersonelSatisRapor("");
                case SAYFALAR.MOBIL_RAPOR_HareketAnalizKupu: return new Rapor.Alacakverecek("");
                case SAYFALAR.MOBIL_RAPOR_AlisRaporu: return new Rapor.Rapor.AlisRaporu();
                case SAYFALAR.MOBIL_RAPOR_SatisRaporuDepoBazli: return new Rapor.Rapor.SatisRaporuDepoBazli();
                case SAYFALAR.MOBIL_RAPOR_CekRaporu: return new Rapor.Rapor.CekRaporu();
                case SAYFALAR.MOBIL_RAPOR_SatilanMalinKarlilikveMaliyetRaporu: return new Rapor.Rapor.SatilanMalinKarlilikveMaliyetRaporu();
                case SAYFALAR.MOBIL_RAPOR_CiroBilgisiDepoBazli: return new Rapor.Rapor.CiroBilgisiDepoBazli();
                case SAYFALAR.MOBIL_RAPOR_StokAlimDetayliRaporu: return new Rapor.Rapor.StokAlimDetayliRaporu();
                case SAYFALAR.MOBIL_RAPOR_CariBakiyeRaporu: return new Rapor.Rapor.CariBakiyeRaporu();
                case SAYFALAR.MOBIL_RAPOR_GunlukUretim: return new Rapor.Rapor.GunlukUretim();
                case SAYFALAR.MOBIL_RAPOR_DepoPozisyonu: return new Rapor.Rapor.DepoPozisyonu();
                case SAYFALAR.MOBIL_RAPOR_SarfRaporu: return new Rapor.Rapor.SarfRaporu();
                case SAYFALAR.MOBIL_RAPOR_FireRaporu: return new Rapor.Rapor.FireRaporu();
                case SAYFALAR.MOBIL_RAPOR_PartiFoy: return new Rapor.Rapor.PartiFoy();
                case SAYFALAR.MOBIL_RAPOR_StokDurumu: return new Rapor.Rapor.StokDurumu();

                case SAYFALAR.MOBIL_SIPARISDURUMU_Bekleyen: return new SiparisDurumu.BekleyenSiparis();
                case SAYFALAR.MOBIL_SIPARISDURUMU_Onaylanan: return new SiparisDurumu.OnaylananSiparis();
                case SAYFALAR.MOBIL_SIPARISDURUMU_Tamamlanan: return new SiparisDurumu.TamamlananSiparis();
                case SAYFALAR.MOBIL_TEKLIFDURUMU_Bekleyen: return new TeklifDurumu.BekleyenTeklif();
                case SAYFALAR.MOBIL_TEKLIFDURUMU_Onaylanan: return new TeklifDurumu.OnaylananTeklif();
                case SAYFALAR.MOBIL_TEKLIFDURUMU_Tamamlanan: return new TeklifDurumu.TamamlananTeklif();

                case SAYFALAR.MOBIL_TEKSTIL_VerilenSiparis:
                case SAYFALAR.MOBIL_TEKSTIL_AlinanSiparis:
                case SAYFALAR.MOBIL_TEKSTIL_PlanliAlis:
                    // Three keys share one TekstilCari page, and the static verilen_siparis must
                    // be set before the page is built. It becomes "Verilen" only for
                    // MOBIL_TEKSTIL_AlinanSiparis. For MOBIL_TEKSTIL_VerilenSiparis and
                    // MOBIL_TEKSTIL_PlanliAlis it becomes "".
                    Tekstil.TektstilMenu.verilen_siparis = sayfa == SAYFALAR.MOBIL_TEKSTIL_AlinanSiparis ? "Verilen" : "";
                    return new Tekstil.AlinanSiparisTekstil.TekstilCari();
                case SAYFALAR.MOBIL_TEKSTIL_PlanliSatis: return new Tekstil.PlanliSts.PlanliSts1();
            }
            // Reached for MOBIL_VERIGUNCELLE and any key without a case; SayfaAc then defers to
            // Eko1.
            return null;
        }
    }
}
