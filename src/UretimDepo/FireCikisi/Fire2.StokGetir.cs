/*
 * Runs the same stock lookup and settings-row update for the waste-exit page, tagging pending
 * lines as FireCikisi and showing a single source depot plus the stored expense name. The barcode
 * is escaped with Uri.EscapeDataString, and the stock and parti codes are appended as stored. The
 * unit picker is not emptied before the lookup adds unit names, so only Temizle clears it.
 * Temizle, VeritabaniTemizle and StoklariSil clear the form, the stored row and this page's
 * pending lines in the same order as the transfer page.
 */
using Acr.UserDialogs;
using DranoTor.Enums;
using DranoTor.Modull;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.UretimDepo.FireCikisi
{
	public partial class Fire2 : ContentPage
	{
		private async void Gelen_Veriler()
		{
			UserDialogs.Instance.ShowLoading("Veriler Getiriliyor...", MaskType.Black);

			try
			{
				var liste = await App.Database.VerileriGetirAsync();
				// && binds tighter than ||, so the lookup runs when either the stored stock code
				// or the typed code is non-empty.
				if (liste.First().StokKodu != null && liste.First().StokKodu != "" || Entry_kodu.Text != null && Entry_kodu.Text != "")
				{


					// Stok maps to 0, Parti to 1 and Barkod to 2. Any other mode sends 0.
					int StokPartiBarkod1 = 0;
					if (StokPartiBarkod == StokPartiBarkod.Stok) StokPartiBarkod1 = 0;
					if (StokPartiBarkod == StokPartiBarkod.Parti) StokPartiBarkod1 = 1;
					if (StokPartiBarkod == StokPartiBarkod.Barkod) StokPartiBarkod1 = 2;



					System.Net.Http.HttpClient client = new System.Net.Http.HttpClient();
					client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
					// Despite its name, content holds the request URL. An empty lot is sent as
					// "0", and a null typed code is sent as an empty barcode.
					string content = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/StokGetirBarkodPartiStokKodunaGore/?StokKodu=" + liste.First().StokKodu
					+ "&PartiKodu=" + liste.First().PartiKodu + "&LotNo=" + (liste.First().LotNo != null && liste.First().LotNo != "" ? liste.First().LotNo : "0") + "&Barkod=" + Uri.EscapeDataString(Entry_kodu.Text ?? "") + "&StokPartiBarkod=" + StokPartiBarkod1 + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;


					var jsonString = await client.GetStringAsync(content);
					StokDetay = JsonConvert.DeserializeObject<StokDetay>(jsonString);
					var liste1 = await App.Database.IDileGetirAsync(liste.First().ID);

					// The reply is written back only in barcode mode, and only for fields that are
					// not null.
					if (StokPartiBarkod == StokPartiBarkod.Barkod) //Parti Kodu ve Lot Numarasını getirir
					{
						if (StokDetay.PartiKodu != null)
						    liste1.PartiKodu = StokDetay.PartiKodu;

						if (StokDetay.LotNo != null)
							liste1.LotNo = StokDetay.LotNo;

						if (StokDetay.Kodu != null)
							liste1.StokKodu = StokDetay.Kodu;

						if (StokDetay.Adi != null)
							liste1.StokAdi = StokDetay.Adi;

						if (StokDetay.KalanMiktar != null)
							liste1.Miktar = StokDetay.KalanMiktar.ToString();

						if (StokDetay.BIRIM_1_AD != null)
							liste1.Birim = StokDetay.BIRIM_1_AD;
					}

					await App.Database.KaydetAsync(liste1);
					// The form is filled from the saved row, so in Stok or Parti mode it shows the
					// earlier stored values.
					liste = await App.Database.VerileriGetirAsync();
					EntryStokAdi.Text = liste.First().StokAdi;
					EntryPartiKodu.Text = (liste.First().PartiKodu != null && liste.First().PartiKodu != "" ? liste.First().PartiKodu : "") + "-" + (liste.First().LotNo != null && liste.First().LotNo != "" ? liste.First().LotNo : "");
					Entry_Miktar.Text = liste.First().Miktar;
					Entry_kodu.Text = liste.First().Barkodu;


					// Units from earlier lookups stay in the picker, and the duplicate check only
					// stops the same name from being added twice.
					if (StokDetay != null)
					{
						if (StokDetay.BIRIM_1_AD != null && StokDetay.BIRIM_1_AD != "" && PckrBirim.Items.Where(x => x == StokDetay.BIRIM_1_AD).FirstOrDefault() == null)
							PckrBirim.Items.Add(StokDetay.BIRIM_1_AD);
						if (StokDetay.BIRIM_2_AD != null && StokDetay.BIRIM_2_AD != "" && PckrBirim.Items.Where(x => x == StokDetay.BIRIM_2_AD).FirstOrDefault() == null)
							PckrBirim.Items.Add(StokDetay.BIRIM_2_AD);
						if (StokDetay.BIRIM_3_AD != null && StokDetay.BIRIM_3_AD != "" && PckrBirim.Items.Where(x => x == StokDetay.BIRIM_3_AD).FirstOrDefault() == null)
							PckrBirim.Items.Add(StokDetay.BIRIM_3_AD);
					}


				}
				// This is not awaited, so the unit selection completes independently of the loads
				// below.
				BirimiSec();

				var Siparisliste = await App.Database.IslemStoklariniGetir();

				// eklenenler changes only when pending waste-exit lines exist.
				if (Siparisliste.Where(x => x.EkleyenSayfa == EkleyenSayfa.FireCikisi).Count() > 0)
				{
					eklenenler = Siparisliste.Where(x => x.EkleyenSayfa == EkleyenSayfa.FireCikisi).ToList();
				}

				// Only the source depot is used here. The expense entry shows the stored
				// MasrafAdi.
				depo1 = liste.First().depoAdi;
				depoId1 = liste.First().depoID.ToString();

				EntryKaynak.Text = depo1;
				EntryMasraf.Text = liste.First().MasrafAdi;
				yenile();
			}
			catch
			{
				UserDialogs.Instance.HideLoading();
			}

			UserDialogs.Instance.HideLoading();
		}

		/// <summary>
		/// The stored unit is selected only when it is non-empty and present in the picker.
		/// </summary>
		public async void BirimiSec()
		{
			var liste = await App.Database.VerileriGetirAsync();
			if (liste.First().Birim != null && liste.First().Birim != "" && PckrBirim.Items != null & PckrBirim.Items.Count > 0 && (PckrBirim.Items.IndexOf(liste.First().Birim) > -1))
				PckrBirim.SelectedIndex = PckrBirim.Items.IndexOf(liste.First().Birim);
		}

		/// <summary>
		/// The screen and the stored stock fields are cleared, StokDetay becomes an empty instance
		/// and focus returns to the code entry.
		/// </summary>
		private async void Temizle()
		{

			EntryPartiKodu.Text = "";
			Entry_kodu.Text = "";
			gelen_birim_degeri = "";
			PckrBirim.SelectedIndex = -1;
			PckrBirim.Items.Clear();
			Entry_Miktar.Text = "";
			EntryStokAdi.Text = "";

			var liste = await App.Database.VerileriGetirAsync();

			var liste1 = await App.Database.IDileGetirAsync(liste.First().ID);

			liste1.StokAdi = ""; liste1.StokKodu = ""; liste1.Birim = ""; liste1.BirimFiyati = ""; liste1.Barkodu = ""; liste1.PartiKodu = ""; liste1.LotNo = "";
			liste1.Miktar = ""; liste1.Barkodu = ""; liste1.Birim = "";
			await App.Database.KaydetAsync(liste1);

			StokDetay = new StokDetay();

			Entry_kodu.Focus();
		}

		/// <summary>
		/// The row's customer, stock, staff and depot values are blanked and saved before the
		/// pending waste-exit lines are deleted.
		/// </summary>
		private async void VeritabaniTemizle()
		{
			var liste = await App.Database.VerileriGetirAsync();
			var liste1 = await App.Database.IDileGetirAsync(liste.First().ID);

			liste1.CariAdi = "";
			liste1.CariKodu = "";
			liste1.CariBakiye = "";
			liste1.CariTelefon = "";
			liste1.StokAdi = "";
			liste1.StokKodu = "";
			liste1.Birim = "";
			liste1.BirimFiyati = "";
			liste1.SorM_Adi = "";
			liste1.SorM_Kodu = "";
			liste1.Personel_Adi = "";
			liste1.Personel_Kodu = "";
			liste1.Barkodu = "";
			liste1.sayfa_adi = "";
			liste1.Vergi = 0;
			liste1.depoAdi = "";
			liste1.depoAdi2 = "";
			liste1.depoID = 0;
			liste1.depoID2 = 0;
			liste1.PartiKodu = "";
			liste1.LotNo = "";
			liste1.Miktar = "";
			liste1.Barkodu = "";
			liste1.Birim = "";
			await App.Database.KaydetAsync(liste1);

			await StoklariSil();
		}

		/// <summary>
		/// Deletes each pending line tagged FireCikisi one at a time, and eklenenler keeps the
		/// deleted items.
		/// </summary>
		public async Task StoklariSil()
		{
			var Siparisliste = await App.Database.IslemStoklariniGetir();

			eklenenler = Siparisliste.Where(x => x.EkleyenSayfa == EkleyenSayfa.FireCikisi).ToList();
			for (int i = 0; i < eklenenler.Count; i++)
			{
				await App.Database.IslemStokSil(eklenenler[i]);
			}
		}
	}
}
