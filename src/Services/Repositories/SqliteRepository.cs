/*
 * Generic data access over one SQLite database file, with one table per mapped type. Each instance
 * copies the bundled database into the documents folder through the platform file system service,
 * then opens its own connection to that copy.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.IO;
using SQLite;
using Xamarin.Forms;

namespace EnglishVocabulary.Core.Services.Repositories
{
    public class SqliteRepository<T> : IRepository<T>
        where T : class, new()
    {
        private readonly SQLiteConnection _connection;
        private readonly IFileSystem _fileSystem = DependencyService.Get<IFileSystem>();

        public SqliteRepository()
        {
            string dbFileName = "Words.db3";
            var documentPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);

            // The copy must exist before the connection is opened, because the connection uses the
            // path in the documents folder.
            _fileSystem.CopyResource(dbFileName, documentPath);

            var dbPath = Path.Combine(documentPath, dbFileName);
            _connection = new SQLiteConnection(dbPath);
        }

        public T GetItem(Expression<System.Func<T, bool>> condition)
        {
            return _connection.Table<T>().FirstOrDefault(condition);
        }

        public IList<T> GetAllItems()
        {
            return _connection.Table<T>().ToList(); 
        }

        public IList<T> GetItems(Expression<System.Func<T, bool>> condition)
        {
            return _connection.Table<T>().Where(condition).ToList();
        }

        public void Save(T item)
        {
            // Update only changes an existing row matched by primary key, so an item with no
            // matching row is not inserted.
            _connection.Update(item);
        }
    }
}
