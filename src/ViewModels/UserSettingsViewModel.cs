/*
 * Wraps the single stored UserSettings record. The constructor loads the first record and copies
 * its values into bindable fields. Each setter raises a change notification and writes the value
 * back into the record, and Save persists the record. Changes stay in memory until Save is called,
 * which BuildWordGameEngine does after every score change.
 */
using System.Collections.Generic;
using System.Linq;
using EnglishVocabulary.Core.Models;
using EnglishVocabulary.Core.Services.Repositories;
using Xamarin.Forms;

namespace EnglishVocabulary.Core.ViewModels
{
    public class UserSettingsViewModel : NotifiedModel
    {
        private UserSettings _userSettings;
        private int _score;
        private int _answersCount;
        private int _correctAnswers;
        private int _incorrectAnswers;
        private Language _lang;
        
        private readonly IRepository<UserSettings> _userSettingsRepository = 
            DependencyService.Get<IRepository<UserSettings>>();

        public UserSettingsViewModel()
        {
            // First() throws when the repository holds no settings record, so one must exist
            // before any instance is created.
            _userSettings = _userSettingsRepository.GetAllItems().First();
            // The record holds the language as a string; the Lang setter writes value.Full back
            // into it.
            _lang = new Language(_userSettings.Lang);
            _score = _userSettings.Score;
            _answersCount = _userSettings.AnswersCount;
            _correctAnswers = _userSettings.CorrectAnswers;
            _incorrectAnswers = _userSettings.IncorrectAnswers;
        }

        /// <summary>
        /// Display names are in the same order as SupportedLangsIDs, so one index picks matching
        /// items in both lists. Both lists are built anew on every get.
        /// </summary>
        public IList<string> SupportedLangs =>
            new List<string>()
            {
                "EN (English)",
                "RU (Русский)",
                "ES (Española)",
                "HI (हिंदी)",
                "PT (Portugues)",
                "ID (Indonesia)",
                "DE (Deutsche)",
                "BN (বাংলা)",
                "FR (Française)",
                "IT (Italiana)",
                "VI (Tiếng Việt)",
                "ZH (简体中文)",
            };

        public IList<string> SupportedLangsIDs =>
            new List<string>()
            {
                "EN",
                "RU",
                "ES",
                "HI",
                "PT",
                "ID",
                "DE",
                "BN",
                "FR",
                "IT",
                "VI",
                "ZH",
            };

        public Language Lang
        {
            get => _lang;
            set
            {
                SetProperty(ref _lang, value);
                // The record changes together with the field, but nothing is stored until Save.
                _userSettings.Lang = value.Full;
            }
        }

        public int Score
        {
            get => _score;
            set
            {
                SetProperty(ref _score, value);
                _userSettings.Score = value;
            }
        }

        public int AnswersCount
        {
            get => _answersCount;
            set
            {
                SetProperty(ref _answersCount, value);
                _userSettings.AnswersCount = value;
            }
        }

        public int CorrectAnswers
        {
            get => _correctAnswers;
            set
            {
                SetProperty(ref _correctAnswers, value);
                _userSettings.CorrectAnswers = value;
            }
        }

        /// <summary>
        /// Integer percentage rounded down; for example, 7 correct of 9 answers gives 77. It is 0
        /// when there are no answers. It raises no change notification of its own.
        /// </summary>
        public int Accuracy => _answersCount == 0 ? 0 : _correctAnswers * 100 / _answersCount;

        public int IncorrectAnswers
        {
            get => _incorrectAnswers;
            set
            {
                SetProperty(ref _incorrectAnswers, value);
                _userSettings.IncorrectAnswers = value;
            }
        }
        
        /// <summary>
        /// Reads and writes the record directly, with no backing field and no change notification.
        /// </summary>
        public bool IsRated
        {
            get => _userSettings.IsRated;
            set => _userSettings.IsRated = value;
        }

        public void Save()
        {
            _userSettingsRepository.Save(_userSettings);
        }
    }
}
