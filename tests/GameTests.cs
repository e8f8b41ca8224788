/*
 * Plays the two picture games and the word game through their pages. Options are picked by
 * clicking ButtonN on GuessWordGamePage or by tapping ImageN on the picture page. The tests check
 * scoring, moving between steps, the finish page, what ListenWord hides until an answer, and the
 * translations shown once a step is answered.
 */
using System.Linq;
using EnglishVocabulary.Core.ViewModels;
using EnglishVocabulary.Core.Views;
using Xamarin.Forms;
using Xunit;

namespace EnglishVocabulary.Tests
{
    public class GameTests : AppTest
    {
        private static GuessStepViewModel Step(Page page) => (GuessStepViewModel)page.BindingContext;

        private static int Right(GuessStepViewModel step) => step.Options.IndexOf(step.CorrectOption);

        /// <summary>
        /// The index after the correct one wraps over the four options, so it is always a wrong
        /// one: a correct option at 3 gives 0.
        /// </summary>
        private static int Wrong(GuessStepViewModel step) => (Right(step) + 1) % 4;

        private static void Pick(Page page, int option)
        {
            if (page is GuessWordGamePage)
                Click(Named<Button>(page, "Button" + option));
            else
                Tap(Named<Image>(page, "Image" + option));
        }

        [Fact]
        public void GuessPictureScoresEachStepOnceAndFinishes()
        {
            Start();
            var page = Assert.IsType<GuessPictureGamePage>(Open("ButtonGuessPicture", 0));
            var step = Step(page);

            Assert.Equal("1/12", step.StepDescription);
            Assert.Equal(step.CorrectOption.OptionText, Named<Label>(page, "LabelOptionText").Text);
            Assert.Equal(4, step.Options.Select(o => o.Word.OriginalText).Distinct().Count());
            // The first pick answers the step and scores 1; a later wrong pick on the same step
            // changes neither its state nor the score.
            Pick(page, Right(step));
            Assert.Equal(WordState.Correct, step.CorrectOption.State);
            Pick(page, Wrong(step));
            Assert.Equal(WordState.Default, step.Options[Wrong(step)].State);
            Assert.Equal(1, step.Score);
            Assert.Equal(1, Stored.Score);

            Click(Icon(page, "app_icon_next"));
            var second = Step(page);
            Assert.Equal("2/12", second.StepDescription);
            Pick(page, Wrong(second));
            Assert.Equal(WordState.Incorrect, second.Options[Wrong(second)].State);
            Assert.Equal(0, second.Score);
            // Two of the 12 steps are answered, so progress is 2/12 = 1/6.
            Assert.Equal(1.0 / 6, second.Progress, 6);
            Click(Icon(page, "app_icon_prev"));
            // Going back shows the same view model, so the first step keeps its answer.
            Assert.Same(step, Step(page));

            // Only steps not yet answered get a wrong pick: step 1 scored +1 and steps 2 to 12
            // score -1 each, so 1 - 11 = -10. This is also the overall score, because the database
            // is new.
            for (var i = 2; i <= 12; i++)
            {
                Click(Icon(page, "app_icon_next"));
                if (!Step(page).IsAnswered)
                    Pick(page, Wrong(Step(page)));
            }
            var finish = Assert.IsType<FinishPage>(Shown);
            Assert.Equal(-10, ((FinishViewModel)finish.BindingContext).GameScore);
            Assert.Equal(-10, ((FinishViewModel)finish.BindingContext).OverallScore);
            Click(Named<Button>(finish, "ButtonOk"));
            Assert.IsType<StartPage>(Shown);
            // Phone.Print writes each text of the shown page on its own line, indented by two
            // spaces, so the label and its value appear on consecutive lines.
            Assert.Contains("Your score: \n  -10\n", Output.ToString());
        }

        [Fact]
        public void ListenWordHidesTheWordUntilAnswered()
        {
            Start();
            var page = Assert.IsType<GuessPictureGamePage>(Open("ButtonListenWord", 1));

            // On this page the word's label is hidden until an answer, and the speak button is
            // shown only while the word is hidden.
            Assert.Equal("Listen to the word", page.Title);
            Assert.False(Named<Label>(page, "LabelOptionText").IsVisible);
            Assert.True(Named<ImageButton>(page, "ButtonSpeak").IsVisible);
            Pick(page, Right(Step(page)));
            Assert.True(Named<Label>(page, "LabelOptionText").IsVisible);
            Assert.False(Named<ImageButton>(page, "ButtonSpeak").IsVisible);
            // The next step hides the word again.
            Click(Icon(page, "app_icon_next"));
            Assert.False(Named<Label>(page, "LabelOptionText").IsVisible);
        }

        [Fact]
        public void GuessWordScoresTheWordButtons()
        {
            Start();
            var page = Assert.IsType<GuessWordGamePage>(Open("ButtonGuessWord", 2));
            var step = Step(page);

            // This category has 10 steps. A wrong pick costs 1 and counts as an incorrect answer,
            // and the speak button appears only once the step is answered.
            Assert.Equal("1/10", step.StepDescription);
            Assert.False(Named<ImageButton>(page, "ButtonSpeak").IsVisible);
            Assert.Equal(step.Options[2].OptionText, Named<Button>(page, "Button2").Text);
            Pick(page, Wrong(step));
            Assert.Equal(WordState.Incorrect, step.Options[Wrong(step)].State);
            Assert.Equal(-1, Stored.Score);
            Assert.Equal(1, Stored.IncorrectAnswers);
            Assert.True(Named<ImageButton>(page, "ButtonSpeak").IsVisible);
        }

        [Fact]
        public void OptionsShowTheirTranslationOnceAnswered()
        {
            Start();
            // Setting the index fires the picker's handler, which saves language 6 and calls
            // MainPage.ReInit. Before an answer each option shows only its word; after it, the
            // word and its translation appear on two lines.
            Named<Picker>(Main.Flyout, "PickerLanguage").SelectedIndex = 6;
            var page = Open("ButtonGuessWord", 0);
            var step = Step(page);

            Assert.All(step.Options, o => Assert.Equal(o.Word.OriginalText, o.OptionText));
            Pick(page, Right(step));
            Assert.All(step.Options, o => Assert.Equal(o.Word.OriginalText + "\n" + o.Word.TranslatedText, o.OptionText));
            Assert.All(step.Options, o => Assert.NotEmpty(o.Word.TranslatedText));
        }
    }
}
