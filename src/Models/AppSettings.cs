/*
 * Holds an app-wide flag that limits which categories are open.
 */
namespace EnglishVocabulary.Core.Models
{
    public class AppSettings
    {
        public bool IsLite { get; set; }
    }
}
