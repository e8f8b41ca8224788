/*
 * Maps a user settings row in SQLite, holding the chosen language tag, the running score, answer
 * counters and a rated flag.
 */
using SQLite;

namespace EnglishVocabulary.Core.Models
{
    public class UserSettings
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string Lang { get; set; }
        public int Score { get; set; }
        public int AnswersCount { get; set; }
        public int CorrectAnswers { get; set; }
        public int IncorrectAnswers { get; set; }
        public bool IsRated { get; set; }
    }
}
