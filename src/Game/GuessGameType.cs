/*
 * Lists two guess-game variants, Text and Listen, numbered from zero.
 */
namespace EnglishVocabulary.Core.Game
{
    public enum GuessGameType
    {
        Text,
        Listen,
    }
}
