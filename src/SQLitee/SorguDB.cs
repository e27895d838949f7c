/*
 * Wraps one asynchronous SQLite connection with helpers that load, look up, save and delete
 * settings, account, stock and order records, each a thin call on the shared _database. The
 * constructor creates tables for four record types. The save methods for settings and for the
 * second-variant types choose between insert and update based on the ID, while the plain account
 * and stock saves always insert. The bulk delete methods clear a whole table.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SQLite;
using DranoTor.Modull;

namespace DranoTor.SQLitee
{
    public class SorguDB
    {
        /// <summary>
        /// A single connection shared by every method; all reads and writes go through it.
        /// </summary>
        readonly SQLiteAsyncConnection _database;

        public SorguDB(string dbPath)
        {
            // The true argument makes sqlite-net store DateTime values as ticks.
            _database = new SQLiteAsyncConnection(dbPath, true);
            // Each Wait blocks the constructor until its table exists, so the tables are ready
            // once construction returns; a failure surfaces here as an AggregateException.
            _database.CreateTableAsync<Ayar>().Wait();
            _database.CreateTableAsync<CarilerKayit>().Wait();
            _database.CreateTableAsync<StokVT>().Wait();
            _database.CreateTableAsync<Siparis_Model>().Wait();
        }

        // AYARLAR--------------------------------------------------------------------------
        public Task<List<Ayar>> VerileriGetirAsync()
        {
            return _database.Table<Ayar>().ToListAsync();
        }
        public Task<List<CarilerKayit>> VerileriGetirCariAsync()
        {
            return _database.Table<CarilerKayit>().ToListAsync();
        }
        public Task<List<StokVT>> VerileriGetirStoklarAsync() 
        {
            return _database.Table<StokVT>().ToListAsync();
        }

        public Task<Ayar> IDileGetirAsync(int id)
        {
            // FirstOrDefaultAsync yields null when no row has that ID.
            return _database.Table<Ayar>().Where(i => i.ID == id).FirstOrDefaultAsync();
        }

        public Task<int> KaydetAsync(Ayar note)
        {
            // ID 0 marks a record that has not been stored yet. For example, ID 0 inserts a new
            // row and ID 5 updates row 5; the task returns the count of rows changed.
            if (note.ID != 0)
                return _database.UpdateAsync(note);
            else
                return _database.InsertAsync(note);
        }
        public Task<int> KaydetCariAsync(CarilerKayit note) 
        {
            // Always inserts, even if the record was loaded from the table.
            return _database.InsertAsync(note);
        }
        public Task<int> KaydetStoklarAsync(StokVT note)
        {
            return _database.InsertAsync(note);
        }
        public Task SilCariAsync() 
        {
           // Removes every account row; the count of deleted rows is returned through the Task.
           return _database.DeleteAllAsync<CarilerKayit>();
        }
        public Task SilStoklarAsync()
        {
           return _database.DeleteAllAsync<StokVT>();
        }
        public Task<int> SilNoteAsync(Ayar note)
        {
            return _database.DeleteAsync(note);
        }

        // AYARLAR--------------------------------------------------------------------------



        public Task<StokVT2> IDileStokGetirAsync(int id)
        {
            return _database.Table<StokVT2>().Where(i => i.ID == id).FirstOrDefaultAsync();
        }
        public Task<CarilerKayit2> IDileCariGetirAsync(int id)
        {
            return _database.Table<CarilerKayit2>().Where(i => i.ID == id).FirstOrDefaultAsync();
        }

        public Task<int> KaydetAsync(Ayar2 note)
        {
            if (note.ID != 0)
                return _database.UpdateAsync(note);
            else
                return _database.InsertAsync(note);
        }
        public Task<int> KaydetCariAsync(CarilerKayit2 note)
        {

            if (note.ID != 0)
                return _database.UpdateAsync(note);
            else
                return _database.InsertAsync(note);
        }
        public Task<int> KaydetStoklarAsync(StokVT2 note)
        {
            if (note.ID != 0)
                return _database.UpdateAsync(note);
            else
                return _database.InsertAsync(note);
        }
        public Task<int> KaydetStoklarAsync2(List<StokVT2> note)
        {
            // The true argument runs the whole list in one transaction, so a failing row rolls
            // back the rows before it.
            return _database.InsertAllAsync(note, true);
        }
        public Task<int> SilNoteAsync(Ayar2 note)
        {
            return _database.DeleteAsync(note);
        }





        #region Task VT Siparişlerim İçin
        public Task<List<Siparis_Model>> IslemStoklariniGetir()
        {
            return _database.Table<Siparis_Model>().ToListAsync();
        }

        public Task IslemStoklariniDuzenle(Siparis_Model veri)
        {
            // The update matches the row by its primary key; the changed-row count is hidden
            // because the result is typed as a plain Task.
            return _database.UpdateAsync(veri);
        }
        public Task IslemStokEkle(Siparis_Model veri)
        {
            return _database.InsertAsync(veri);
        }
        public Task IslemStoklariniSil()
        {
            return _database.DeleteAllAsync<Siparis_Model>();
        }
        public Task IslemStokSil(Siparis_Model Siparis_Model)
        {
            // Deletes by primary key, so only the ID of the passed record is used.
            return _database.DeleteAsync<Siparis_Model>(Siparis_Model.ID);
        }

        #endregion


    }
}
