using System;
using System.Globalization;
using EnglishVocabulary.Core.Models;
using EnglishVocabulary.Core.Services;
using EnglishVocabulary.Core.Services.Repositories;
using EnglishVocabulary.Core.ViewModels;
using Xamarin.Forms;

namespace EnglishVocabulary.Core.Ioc
{
    public class Bootstrapper
    {
        public Bootstrapper RegisterTypes()
        {
            DependencyService.Register<AppSettings>();
            DependencyService.Get<AppSettings>().IsLite = IsLite();

            DependencyService.Register<IRepository<UserSettings>, SqliteRepository<UserSettings>>();
            DependencyService.Register<IRepository<Word>, SqliteRepository<Word>>();
            DependencyService.Register<IRepository<Category>, SqliteRepository<Category>>();

            DependencyService.Register<ILocalizer, Localizer>();

            return this;
        }

        public Bootstrapper InitLanguage()
        {
            var userSettings = new UserSettingsViewModel();
            if (userSettings.Lang.IsEmpty)
            {
                var currLang = CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToUpper();

                if (userSettings.Lang.IsEmpty && !string.IsNullOrEmpty(currLang) && userSettings.SupportedLangsIDs.Contains(currLang))
                {
                    userSettings.Lang = new Language(currLang);
                }

                if (userSettings.Lang.IsEmpty)
                    userSettings.Lang = new Language("EN");

                userSettings.Save();
            }

            return this;
        }

        private bool IsLite()
        {
            var isLite = false;
            #if LITE
                        isLite = true;
            #endif
            return isLite;
        }
    }
}
