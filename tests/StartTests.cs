/*
 * Checks a fresh start. English is stored, the interstitial stub receives its ad unit, and the
 * start page shows its English labels and a score of 0 in the output. The flyout menu lists four
 * entries, and tapping each one shows its page.
 */
using System.Linq;
using EnglishVocabulary.Core.Services;
using EnglishVocabulary.Core.Views;
using Stubs;
using Xamarin.Forms;
using Xunit;
using MenuItem = EnglishVocabulary.Core.Models.MenuItem;

namespace EnglishVocabulary.Tests
{
    public class StartTests : AppTest
    {
        [Fact]
        public void StartsInEnglishWithTheStoredScore()
        {
            Start();

            Assert.Equal("EN", Stored.Lang);
            // The service is cast to the stub to read the ad unit it was given.
            Assert.Equal("interstitial-unit", ((AdInterstitial)DependencyService.Get<IAdInterstitial>()).AdUnit);
            var start = Assert.IsType<StartPage>(Shown);
            Assert.Equal("Start learning", start.Title);
            Assert.Equal("Vocabulary", Named<Button>(start, "ButtonVocabulary").Text);
            // The score is printed on its own line after the "Your score:" label.
            Assert.Contains("=== Start learning\n  Your score: \n  0\n", Output.ToString());
        }

        [Fact]
        public void MenuShowsEachOfItsPages()
        {
            Start();
            var list = Named<ListView>(Main.Flyout, "MenuListView");

            Assert.Equal(new[] { "Start", "Statistics", "Rules", "About" },
                list.ItemsSource.Cast<MenuItem>().Select(i => i.Title));
            // The taps come out of list order, so each one moves away from the page that is
            // currently shown.
            Tap(list, 2);
            Assert.IsType<RulesPage>(Shown);
            Tap(list, 3);
            Assert.IsType<AboutPage>(Shown);
            Tap(list, 1);
            Assert.IsType<StatisticsPage>(Shown);
            Tap(list, 0);
            Assert.IsType<StartPage>(Shown);
        }
    }
}
