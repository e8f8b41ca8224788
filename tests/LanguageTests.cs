/*
 * Checks localization end to end. Picking a language in the flyout's picker stores it and relabels
 * the start page, the menu, the categories and the words. A supported device culture is taken at
 * first start. Every supported language must have the same string ids as English, and every word
 * and category must have a non-empty value in that language. Ids reads each language's embedded
 * JSON resource from the assembly that holds Localizer and returns its ids sorted, so languages
 * compare as plain sequences.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EnglishVocabulary.Core.Models;
using EnglishVocabulary.Core.Services;
using EnglishVocabulary.Core.Services.Repositories;
using EnglishVocabulary.Core.ViewModels;
using EnglishVocabulary.Core.Views;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xunit;
using MenuItem = EnglishVocabulary.Core.Models.MenuItem;

namespace EnglishVocabulary.Tests
{
    public class LanguageTests : AppTest
    {
        [Fact]
        public void ChosenLanguageIsSavedAndShownEverywhere()
        {
            Start();
            // Setting SelectedIndex is the only step here, and the assertions that follow expect
            // index 6 to mean "DE".
            Named<Picker>(Main.Flyout, "PickerLanguage").SelectedIndex = 6;

            Assert.Equal("DE", Stored.Lang);
            Assert.Equal("Lernen starten", Shown.Title);
            Assert.Equal("Wortschatz", Named<Button>(Shown, "ButtonVocabulary").Text);
            var menu = Main.Flyout;
            Assert.Equal(6, Named<Picker>(menu, "PickerLanguage").SelectedIndex);
            // ElementAt(1) is the second menu entry, which is Statistics in English.
            Assert.Equal("Statistik", Named<ListView>(menu, "MenuListView").ItemsSource.Cast<MenuItem>().ElementAt(1).Title);

            Click(Named<Button>(Shown, "ButtonVocabulary"));
            var categories = ((CategoriesViewModel)Shown.BindingContext).Categories;
            // Each category name is the English name with the chosen language's name in
            // parentheses, e.g. "Animals (Tiere)".
            Assert.Equal(new[] { "Animals (Tiere)", "Fruits (Obst)", "Colors (Farben)" }, categories.Select(c => c.Name));
            Tap(Named<ListView>(Shown, "ItemsListView"), 0);
            // Row 0 opens Animals, and Words[1] is cat because the list is sorted (bear, cat,
            // ...). The image file name stays the same whatever the language.
            var cat = ((WordsListViewModel)Shown.BindingContext).Words[1].Word;
            Assert.Equal("cat (katze)", cat.Text);
            Assert.Equal("cat.jpeg", cat.ImageUrl);
        }

        [Fact]
        public void SupportedDeviceCultureIsTakenAtFirstStart()
        {
            Start("ru-RU");

            Assert.Equal("RU", Stored.Lang);
            Assert.Equal("Начать обучение", Shown.Title);
            Assert.Equal(1, Named<Picker>(Main.Flyout, "PickerLanguage").SelectedIndex);
            // Language equality folds the two "EN" values into one entry, and "" stays distinct,
            // so the count is 2.
            Assert.Equal(2, new HashSet<Language> { new Language("EN"), new Language("EN"), new Language("") }.Count);
        }

        [Fact]
        public void EveryLanguageHasEachStringIdAndEveryWordAndCategoryName()
        {
            Start();
            var english = Ids("EN");
            Assert.Contains("MenuPage.Title", english);
            var words = DependencyService.Get<IRepository<Word>>().GetAllItems();
            var categories = DependencyService.Get<IRepository<Category>>().GetAllItems();
            // Each supported id is also used as a property name on Word and Category, read through
            // reflection. GetProperty returns null for a missing property, and GetValue on that
            // null throws.
            foreach (var lang in new UserSettingsViewModel().SupportedLangsIDs)
            {
                // Both arrays are sorted, so this catches a missing or extra id in a language
                // regardless of the order of entries in the file.
                Assert.Equal(english, Ids(lang));
                Assert.All(words, w => Assert.False(string.IsNullOrEmpty((string)typeof(Word).GetProperty(lang).GetValue(w))));
                Assert.All(categories, c => Assert.False(string.IsNullOrEmpty((string)typeof(Category).GetProperty(lang).GetValue(c))));
            }
        }

        private static string[] Ids(string lang)
        {
            var assembly = typeof(Localizer).Assembly;
            using (var stream = assembly.GetManifestResourceStream($"EnglishVocabulary.Core.Localizations.Localization{lang}.json"))
            {
                // A null stream means no resource with that language's name exists, and the
                // message names the language.
                Assert.True(stream != null, $"no strings for {lang}");
                var json = new StreamReader(stream).ReadToEnd();
                // Sorting removes the file's order from the comparison, but duplicate ids are kept
                // and still count.
                return JsonConvert.DeserializeObject<LocalizationResources>(json).Strings.Select(s => s.Id).OrderBy(id => id).ToArray();
            }
        }
    }
}
