/*
 * Maps a category row in SQLite. Each row has an auto-increment key, one text column per language
 * code, an image name and a score threshold. The ignored members are filled at runtime by the
 * localizer and the category list.
 */
using Xamarin.Forms;
using SQLite;

namespace EnglishVocabulary.Core.Models
{
    public class Category
    {
        [PrimaryKey, AutoIncrement]
        public int CategoryId { get; set; }
        [Ignore]
        public string Name { get; set; }
        [Ignore]
        public Language Language { get; set; }
        /// <summary>
        /// Localizer reads each language column by name through reflection, so the property names
        /// must match the Primary part of a Language.
        /// </summary>
        public string EN { get; set; }
        public string RU { get; set; }
        public string ES { get; set; }
        public string HI { get; set; }
        public string PT { get; set; }
        public string ID { get; set; }
        public string DE { get; set; }
        public string BN { get; set; }
        public string FR { get; set; }
        public string IT { get; set; }
        public string VI { get; set; }
        public string ZH { get; set; }
        public string ImageUrl { get; set; }
        [Ignore]
        public bool IsActive { get; set; }
        public int Score { get; set; }
    }
}
