/*
 * Looks up strings by id and gives versions of words and categories for a chosen language.
 */
using EnglishVocabulary.Core.Models;

namespace EnglishVocabulary.Core.Services
{
    public interface ILocalizer
    {
        string GetString(string id);

        Word Localize(Word word, Language language);

        Category Localize(Category category, Language language);

    }
}
