/*
 * Covers the menu's other pages. Statistics are reread from the stored figures on each visit, even
 * though the same page instance is reused. The rules page's OK returns to start, and the about and
 * purchase pages make the store stub open the app's and the pro app's ids. AnswerGuessWord answers
 * one guess-the-word step by finding the correct option's button, or a different one, and then
 * pressing next.
 */
using EnglishVocabulary.Core.Models;
using EnglishVocabulary.Core.ViewModels;
using EnglishVocabulary.Core.Views;
using Stubs;
using Xamarin.Forms;
using Xunit;

namespace EnglishVocabulary.Tests
{
    public class PageTests : AppTest
    {
        private void AnswerGuessWord(bool right)
        {
            var step = (GuessStepViewModel)Shown.BindingContext;
            // The buttons are named Button0 to Button3 by option index. (option + 1) % 4 always
            // picks a different one, e.g. a correct option of 3 gives Button0.
            var option = step.Options.IndexOf(step.CorrectOption);
            Click(Named<Button>(Shown, "Button" + (right ? option : (option + 1) % 4)));
            // The next icon moves on to the following step, which lets the helper be called
            // several times in a row.
            Click(Icon(Shown, "app_icon_next"));
        }

        [Fact]
        public void StatisticsAreReadAnewOnEachVisit()
        {
            Start();
            Open("ButtonGuessWord", 0);
            AnswerGuessWord(true);
            AnswerGuessWord(true);
            AnswerGuessWord(false);

            // After two right answers and one wrong one, the score is 1 (2 - 1), and accuracy is 2
            // of 3, shown truncated as 66%.
            Menu(nameof(StatisticsPage));
            var statistics = Assert.IsType<StatisticsPage>(Shown);
            Assert.Equal("Statistics", statistics.Title);
            Assert.Contains("=== Statistics\n  Score\n  1\n  Accuracy\n  66%\n  Answers\n  3\n  Correct answers\n  2\n  Incorrect answers\n  1\n",
                Output.ToString());

            Menu(nameof(StartPage));
            Open("ButtonGuessWord", 0);
            AnswerGuessWord(false);
            Menu(nameof(StatisticsPage));
            // The same page instance is shown again, but its figures are refreshed: one more wrong
            // answer gives score 0 and 2 right of 4, which is 50.
            Assert.Same(statistics, Shown);
            var figures = (UserSettingsViewModel)statistics.BindingContext;
            Assert.Equal(0, figures.Score);
            Assert.Equal(50, figures.Accuracy);
            Assert.Equal(2, figures.IncorrectAnswers);
        }

        [Fact]
        public void RulesOkReturnsToStart()
        {
            Start();
            Menu(nameof(RulesPage));

            var rules = Assert.IsType<RulesPage>(Shown);
            Assert.Equal("3. Build the word", Named<Label>(rules, "LabelWriteWord").Text);
            Assert.StartsWith("Look at the picture and build its word.", Named<Span>(rules, "SpanWriteWordDescription").Text);
            Click(Named<Button>(rules, "ButtonOk"));
            // OK on the rules page returns to StartPage.
            Assert.IsType<StartPage>(Shown);
        }

        [Fact]
        public void AboutOpensTheAppsStorePage()
        {
            Start();
            Menu(nameof(AboutPage));

            var about = Assert.IsType<AboutPage>(Shown);
            Assert.Equal("Pictures Dictionary", Named<Label>(about, "LabelAppName").Text);
            Click(Named<Button>(about, "ButtonAddComment"));
            // The store stub's output confirms which app id was opened.
            Assert.Contains($"[store] opens the page of {AppProvider.AppId}\n", Output.ToString());
        }

        [Fact]
        public void PurchaseOpensTheProAppsStorePage()
        {
            Start();
            DependencyService.Get<AppSettings>().IsLite = true;
            // The purchase page is reached through the menu only after switching to lite and
            // calling ReInit.
            Main.ReInit();
            Menu(nameof(PurchasePage));

            var purchase = Assert.IsType<PurchasePage>(Shown);
            Click(Named<Button>(purchase, "ButtonBuy"));
            Assert.Contains($"[store] opens the page of {AppProvider.AppProId}\n", Output.ToString());
        }
    }
}
