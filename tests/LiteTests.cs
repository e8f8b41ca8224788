/*
 * Exercises the lite edition and the review prompt, reading the results from the stubs' console
 * output. In lite, the cart and a banner ad show, and the third category stays locked until the
 * score allows it. Tapping a locked category asks a question and, after a "y", leads to
 * PurchasePage. An interstitial comes on every fifth page change. The review prompt shows on the
 * fifth change: answering "y" opens the store and sets IsRated so it is not asked again, and
 * otherwise it comes back five changes later. StartLite switches IsLite after Start and calls
 * Main.ReInit so the shell picks up the change.
 */
using System.Linq;
using System.Text.RegularExpressions;
using EnglishVocabulary.Core.Models;
using EnglishVocabulary.Core.ViewModels;
using EnglishVocabulary.Core.Views;
using Stubs;
using Xamarin.Forms;
using Xunit;

namespace EnglishVocabulary.Tests
{
    public class LiteTests : AppTest
    {
        /// <summary>
        /// The exact text the interstitial stub writes. It is counted rather than just searched
        /// for, so repeated showings are seen.
        /// </summary>
        private const string Ad = "[ad] interstitial interstitial-unit is shown";
        private const string Review = "--- Pictures Dictionary";

        private void StartLite()
        {
            Start();
            DependencyService.Get<AppSettings>().IsLite = true;
            // ReInit is needed after changing IsLite; the first test below only sees the cart once
            // it is called.
            Main.ReInit();
        }

        /// <summary>
        /// Regex.Escape is required because the texts contain brackets, which a regex would read as
        /// a character class.
        /// </summary>
        private int Count(string text) => Regex.Matches(Output.ToString(), Regex.Escape(text)).Count;

        /// <summary>Counted page changes, between Rules and About through the menu.</summary>
        private void ChangePages(int count)
        {
            // Alternates Rules, About, Rules, ... so each call is a real page change; for example,
            // count 4 gives Rules, About, Rules, About.
            for (var i = 0; i < count; i++)
                Menu(i % 2 == 0 ? nameof(RulesPage) : nameof(AboutPage));
        }

        private static void SaveScore(int score)
        {
            var settings = new UserSettingsViewModel { Score = score };
            // Saving persists the score, so the categories page reads it when it opens.
            settings.Save();
        }

        private bool[] OpenCategories()
        {
            Click(Named<Button>(Shown, "ButtonGuessPicture"));
            return ((CategoriesViewModel)Shown.BindingContext).Categories.Select(c => c.IsActive).ToArray();
        }

        [Fact]
        public void LiteEditionKeepsAdsAndCartAndLocksLaterCategories()
        {
            Start();
            Assert.False(Named<ImageButton>(Shown, "CartImage").IsVisible);
            Assert.Empty(All<AdMobView>(Shown));

            DependencyService.Get<AppSettings>().IsLite = true;
            Main.ReInit();
            Assert.True(Named<ImageButton>(Shown, "CartImage").IsVisible);
            Assert.Equal("banner-unit", All<AdMobView>(Shown).Single().AdUnitId);

            // In lite with score 0, only the first two categories are active.
            Assert.Equal(new[] { true, true, false }, OpenCategories());
            var list = Named<ListView>(Shown, "ItemsListView");
            Tap(list, 2);
            // The first tap on the locked row only asks the question and stays on the categories
            // page. Answer("y") queues the reply, so the next tap goes to PurchasePage.
            Assert.Contains("--- Open category\n", Output.ToString());
            Assert.IsType<CategoriesListPage>(Shown);
            Answer("y");
            Tap(list, 2);
            Assert.IsType<PurchasePage>(Shown);

            Menu(nameof(RulesPage));
            // Here the interstitial appears on the change to About but not on the change to Rules
            // just before it.
            Assert.Equal(0, Count(Ad));
            Menu(nameof(AboutPage));
            Assert.Equal(1, Count(Ad));
        }

        [Fact]
        public void ALockedCategoryOpensAtItsScore()
        {
            StartLite();
            SaveScore(20);
            // A stored score of 20 is enough to unlock the third category.
            Assert.Equal(new[] { true, true, true }, OpenCategories());
        }

        [Fact]
        public void InterstitialComesEveryFifthCountedPageChangeInLiteOnly()
        {
            StartLite();
            Menu(nameof(StatisticsPage));
            Menu(nameof(RulesPage));
            Menu(nameof(StatisticsPage));
            Menu(nameof(AboutPage));
            // Statistics, Rules, Statistics and About are four changes and show no ad. The fifth
            // change, to Rules, shows the first ad.
            Assert.Equal(0, Count(Ad));
            Menu(nameof(RulesPage));
            Assert.Equal(1, Count(Ad));
            ChangePages(4);
            // Changes six to nine add nothing, and the tenth, to About, brings the second ad.
            Assert.Equal(1, Count(Ad));
            Menu(nameof(AboutPage));
            Assert.Equal(2, Count(Ad));

            // After IsLite is turned off, ten more changes show no interstitial, even without
            // calling ReInit.
            DependencyService.Get<AppSettings>().IsLite = false;
            ChangePages(10);
            Assert.Equal(2, Count(Ad));
        }

        [Fact]
        public void ReviewAddOpensTheStoreAndIsNotAskedAgain()
        {
            Start();
            ChangePages(4);
            // Four changes are not enough for the review prompt.
            Assert.DoesNotContain(Review, Output.ToString());

            // The reply is queued before the fifth change, because that change is the one that
            // shows the prompt.
            Answer("y");
            Menu(nameof(RulesPage));
            Assert.Contains(Review + "\n  If you like the application, please add a positive review.\n  [Add] (y) / [Later]\n", Output.ToString());
            Assert.Contains($"[store] opens the page of {AppProvider.AppId}\n", Output.ToString());
            Assert.True(Stored.IsRated);
            // Opening the store leaves the user on the page that was just chosen.
            Assert.IsType<RulesPage>(Shown);

            ChangePages(10);
            // Ten more changes would pass two later rounds, yet the prompt has still appeared only
            // once.
            Assert.Equal(1, Count(Review));
        }

        [Fact]
        public void ReviewLaterIsAskedAgainAtTheNextRound()
        {
            Start();
            // With no reply queued, the prompt shows on the fifth change and ends as Later, so
            // nothing is rated and the store is not opened.
            ChangePages(5);
            Assert.Equal(1, Count(Review));
            Assert.False(Stored.IsRated);
            Assert.DoesNotContain("[store]", Output.ToString());

            ChangePages(5);
            // The prompt shows again at the tenth change.
            Assert.Equal(2, Count(Review));
        }
    }
}
