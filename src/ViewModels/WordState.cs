/*
 * Option states: None is 0, then Default, Correct and Incorrect from 1 to 3.
 */
namespace EnglishVocabulary.Core.ViewModels
{
    public enum WordState
    {
        None = 0,
        Default = 1,
        Correct = 2,
        Incorrect = 3,
    }
}
