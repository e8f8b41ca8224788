/*
 * One id and text entry of a localization file, whose id becomes a dictionary key.
 */
namespace EnglishVocabulary.Core.Models
{
    public class LocalizedString
    {
        public string Id { get; set; }
        public string Text { get; set; }
    }
}
