/*
 * Tests that saving a settings row, then changing and saving it again, leaves one row with the new
 * value, and that Sifrele's encrypt and decrypt round-trip an address and port.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DranoTor.Modull;
using DranoTor.SQLitee;
using Xunit;

namespace DranoTor.Tests
{
    /// <summary>The local settings store and the encoding of the server address in it.</summary>
    public class YerelAyarTests
    {
        [Fact]
        public async Task AyarRowIsInsertedOnceThenUpdated()
        {
            // A GUID-named file in the temp folder gives each run an empty database, so Single()
            // sees only this test's row.
            var db = new SorguDB(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db3"));
            await db.KaydetAsync(new Ayar { login_kul_adi = "admin" });
            var ayar = (await db.VerileriGetirAsync()).Single();
            // A nonzero ID means the first save assigned a key, so the second save should update
            // rather than insert.
            Assert.NotEqual(0, ayar.ID);

            ayar.login_kul_adi = "plasiyer";
            await db.KaydetAsync(ayar);

            var rows = await db.VerileriGetirAsync();
            Assert.Single(rows);
            Assert.Equal("plasiyer", (await db.IDileGetirAsync(ayar.ID)).login_kul_adi);
        }

        [Fact]
        public void SifreleEncodesAndDecodesTheServerAddress()
        {
            string ip = Sifrele.DBTencrypt("127.0.0.1"), port = Sifrele.DBTencrypt("5000");
            // The encoded text must not show the address's leading digits in plain form.
            Assert.DoesNotContain("127", ip);
            Assert.Equal("127.0.0.1", Sifrele.DBTdecrypt(ip));
            Assert.Equal("5000", Sifrele.DBTdecrypt(port));
        }
    }
}
