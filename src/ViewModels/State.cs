/*
 * Letter tile state; UpdateLettersState sets Correct on every letter of a solved word.
 */
namespace EnglishVocabulary.Core.ViewModels
{
    public enum State
    {
        Default = 0,
        Correct,
    }
}
