/*
 * Enum whose member names carry a GENEL, URETIM or STOK group prefix, with values running from 0
 * to 15.
 */
namespace DranoTor.Enums
{
    public enum PARAMETRELER
    {
        GENEL_FiyatTipi = 0,

        /// <summary>
        /// The URETIM members follow on implicitly from the explicit 0, taking 1 through 11.
        /// </summary>
        URETIM_ÜretimeÇıkışTarihiÜrünGirişTarihindenBüyükOlamaz,
        URETIM_A2Aktif,
        URETIM_HurdaAktif,
        URETIM_UretimTuketimYapsin,
        URETIM_MalSevkiyatıYapılmamışİşEmirlerineOperasyonGirişiYapılamaz,
        URETIM_ÜrünGirişindeSevkEdilmeyenHammaddeKontrolü,
        URETIM_HammaddeSarfŞekli,
        URETIM_BozukMamülGirişDeposu,
        URETIM_PartiLotDetaylıÜrünlerİçinStoğaÜretimİşEmriOluşurkenPartiLotSorulsun,
        URETIM_UretimYapincaOperasyonKapamaYapilsin,
        URETIM_UretilecekUrununISEmrindePartiSecilmemise,

        /// <summary>
        /// The STOK members continue the count at 12 through 15, so adding an earlier member
        /// renumbers them.
        /// </summary>
        STOK_StokBittiğindePasifeÇekilsin,
        STOK_EksiyeDüşüreStokHareketinde,
        STOK_EksiyeDüşürenPartiLotHareketiEngellensin,
        STOK_StokÇıkışındaMevcutPartiKoduSeçilsin
    }
}
