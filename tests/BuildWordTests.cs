/*
 * Plays the build-word game through its page. Letters are pressed by clicking the button bound to
 * each LetterViewModel, and the expected word is the step's correct option in upper case. The
 * tests check scoring, taking back placed letters, the Help toolbar item, and how the engine picks
 * its words and fills its pool. The last test edits the copied Words.db3 with SQLite and builds
 * engines directly, outside the page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EnglishVocabulary.Core.ViewModels;
using EnglishVocabulary.Core.Views;
using SQLite;
using Xamarin.Forms;
using Xunit;

namespace EnglishVocabulary.Tests
{
    public class BuildWordTests : AppTest
    {
        private BuildWordGamePage _page;

        /// <summary>
        /// The page's BindingContext is replaced on each step, so Step and Word are read anew each
        /// time they are used.
        /// </summary>
        private BuildStepViewModel Step => (BuildStepViewModel)_page.BindingContext;

        private string Word => Step.CorrectOption.Word.OriginalText.ToUpper();

        private void OpenGame(int category = 0)
        {
            Start();
            _page = Assert.IsType<BuildWordGamePage>(Open("ButtonBuildWord", category));
        }

        /// <summary>
        /// Single fails unless exactly one button on the page is bound to that letter.
        /// </summary>
        private void Press(LetterViewModel letter) =>
            Click(All<Button>(_page).Single(b => b.BindingContext == letter));

        /// <summary>
        /// First takes the earliest pool letter with that text, so repeated letters are used in
        /// pool order.
        /// </summary>
        private LetterViewModel Pool(char letter) => Step.MixedLetters.First(l => l.Text == letter.ToString());

        private void Spell(string letters)
        {
            foreach (var letter in letters)
                Press(Pool(letter));
        }

        private string Answer() => string.Concat(Step.Letters.Select(l => l.Text));

        [Fact]
        public void BuildingEveryWordScoresThreeEachAndFinishes()
        {
            OpenGame();

            // This category has 12 steps. The pool holds 7 letters, and the row has one slot for
            // each letter of the word.
            Assert.Equal("1/12", Step.StepDescription);
            Assert.Equal(7, Step.MixedLetters.Count);
            Assert.Equal(Word.Length, Step.Letters.Count);
            Assert.False(Named<ImageButton>(_page, "ButtonSpeak").IsVisible);
            Spell(Word);
            Assert.True(Step.IsAnswered);
            Assert.All(Step.Letters, l => Assert.Equal(State.Correct, l.State));
            // A built word is worth 3, and it is saved at once.
            Assert.Equal(3, Step.Score);
            Assert.Equal(3, Stored.Score);
            Assert.True(Named<ImageButton>(_page, "ButtonSpeak").IsVisible);

            // Steps 2 to 12 are built the same way, so 12 words at 3 each give a game score of 36,
            // and the last step leads to FinishPage.
            for (var i = 2; i <= 12; i++)
            {
                Click(Icon(_page, "app_icon_next"));
                Spell(Word);
            }
            var finish = Assert.IsType<FinishPage>(Shown);
            Assert.Equal(36, ((FinishViewModel)finish.BindingContext).GameScore);
        }

        [Fact]
        public void OnlyTheLastPlacedLetterGoesBackAndAFullRowTakesNoMore()
        {
            OpenGame();
            var word = Word;

            Spell(word.Substring(0, 2));
            // Pressing the first placed letter changes nothing; pressing the last placed one,
            // Letters[1], returns it, leaving one letter placed and 6 in the pool.
            Press(Step.Letters[0]);
            Assert.Equal(word.Substring(0, 2), Answer());
            Press(Step.Letters[1]);
            Assert.Equal(word.Substring(0, 1), Answer());
            Assert.Equal(7 - 1, Step.MixedLetters.Count(l => !l.IsEmpty));

            // A row that starts with a wrong letter is never the word.
            Press(Step.Letters[0]);
            // The remaining placed letter is taken back, then a letter other than the word's first
            // starts the row.
            Press(Step.MixedLetters.First(l => !l.IsEmpty && l.Text != word.Substring(0, 1)));
            while (Step.Letters.Any(l => l.IsEmpty))
                Press(Step.MixedLetters.First(l => !l.IsEmpty));
            var full = Answer();
            // Once the row is full, a pool letter cannot be placed and stays in the pool; the
            // wrong row neither answers the step nor scores.
            var left = Step.MixedLetters.First(l => !l.IsEmpty);
            Press(left);
            Assert.Equal(full, Answer());
            Assert.False(left.IsEmpty);
            Assert.False(Step.IsAnswered);
            Assert.Equal(0, Stored.Score);
        }

        [Fact]
        public void HelpPlacesOneMoreLeadingLetterEachTimeForOneScore()
        {
            OpenGame();
            var word = Word;

            // Each Help sets the row to one more leading letter of the word and costs 1, counted
            // as an incorrect answer. The letter pressed in between is dropped, so two helps give
            // the first two letters, a score of -2 and 2 incorrect answers.
            Activate(_page, "Help");
            Assert.Equal(word.Substring(0, 1), Answer());
            Press(Step.MixedLetters.First(l => !l.IsEmpty));
            Activate(_page, "Help");
            Assert.Equal(word.Substring(0, 2), Answer());
            Assert.Equal(-2, Stored.Score);
            Assert.Equal(2, Stored.IncorrectAnswers);

            // Helping up to the word's full length costs its length and completes the word, which
            // adds 3. A 5-letter word gives -5 + 3 = -2, and a further Help on the answered step
            // costs nothing.
            for (var i = 3; i <= word.Length; i++)
                Activate(_page, "Help");
            Assert.True(Step.IsAnswered);
            Assert.Equal(-word.Length + 3, Stored.Score);
            Activate(_page, "Help");
            Assert.Equal(-word.Length + 3, Stored.Score);

            // The depth of help starts again on the next step.
            Click(Icon(_page, "app_icon_next"));
            Activate(_page, "Help");
            Assert.Equal(Word.Substring(0, 1), Answer());
        }

        [Fact]
        public void StepsOfATwoWordCategoryComeInEitherOrderAndOneShortWordStillFillsThePool()
        {
            OpenGame(2);
            var category = Step.CorrectOption.Category;
            var documents = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            using (var db = new SQLiteConnection(Path.Combine(documents, "Words.db3")))
            {
                // Every other word of CategoryId 3 is moved to category 1, and then 30 new engines
                // must start with red and with blue, each at least once.
                db.Execute("UPDATE Word SET CategoryId = 1 WHERE CategoryId = 3 AND EN NOT IN (?, ?)", "red", "blue");

                var firstWords = new HashSet<string>();
                for (var i = 0; i < 30; i++)
                    firstWords.Add(new Core.Game.BuildWordGameEngine(category).InitGame().CorrectOption.Word.OriginalText);
                Assert.Equal(new[] { "blue", "red" }, firstWords.OrderBy(w => w));

                // With blue moved too, only red is left, yet the pool still has 7 letters; sorted,
                // they read DDEERRR, which contains red's R, E and D.
                db.Execute("UPDATE Word SET CategoryId = 1 WHERE EN = ?", "blue");
            }
            var pool = new Core.Game.BuildWordGameEngine(category).InitGame().MixedLetters.Select(l => l.Text);
            Assert.Equal("DDEERRR", string.Concat(pool.OrderBy(l => l)));
        }
    }
}
