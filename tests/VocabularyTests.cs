/*
 * Opens the first category's word list and checks its sorting, expanding and collapsing each row
 * or all rows, and reloading. It also checks the image viewer's zoom range and pan limits.
 * OpenWords starts the app and opens the first category behind the vocabulary button. Row returns
 * the view built for one list row, so its image buttons and images can be reached.
 */
using System.Collections.Specialized;
using System.Linq;
using EnglishVocabulary.Core.ViewModels;
using EnglishVocabulary.Core.Views;
using Xamarin.Forms;
using Xunit;

namespace EnglishVocabulary.Tests
{
    public class VocabularyTests : AppTest
    {
        private WordsListPage OpenWords()
        {
            Start();
            return Assert.IsType<WordsListPage>(Open("ButtonVocabulary", 0));
        }

        private static View Row(WordsListPage page, int index) =>
            ((ViewCell)((ITemplatedItemsView<Cell>)Named<ListView>(page, "ItemsListView")).TemplatedItems[index]).View;

        [Fact]
        public void ListsTheCategorysWordsSortedWithTheirPictures()
        {
            var page = OpenWords();
            var words = ((WordsListViewModel)page.BindingContext).Words;

            Assert.Equal("Animals", page.Title);
            // The twelve Animals words are sorted alphabetically by their English text.
            Assert.Equal(new[] { "bear", "cat", "cow", "dog", "duck", "frog", "horse", "lion", "mouse", "pig", "rabbit", "sheep" },
                words.Select(w => w.Word.OriginalText));
            Assert.All(words, w => Assert.True(w.IsExpanded));
            NotifyCollectionChangedEventArgs added = null;
            // The handler keeps only the last event, so the check below sees the final change of
            // the reload.
            words.CollectionChanged += (sender, e) => added = e;
            ((WordsListViewModel)page.BindingContext).LoadWordsCommand.Execute(null);
            // The reload ends with one change that adds all 12 words starting at index 0.
            Assert.Equal((0, 12), (added.NewStartingIndex, added.NewItems.Count));

            Activate(page, "Collapse All");
            Assert.All(words, w => Assert.False(w.IsExpanded));
            Activate(page, "Expand All");
            Assert.All(words, w => Assert.True(w.IsExpanded));

            // The last image button in row 1 collapses only that row; row 0 stays expanded.
            Click(All<ImageButton>(Row(page, 1)).Last());
            Assert.False(words[1].IsExpanded);
            Assert.True(words[0].IsExpanded);

            // The last image in a row opens the viewer for that row's word.
            Tap(All<Image>(Row(page, 0)).Last());
            var viewer = Assert.IsType<ImageViewerPage>(Shown);
            Assert.Equal("bear.jpeg", ((ImageViewerViewModel)viewer.BindingContext).Word.ImageUrl);
        }

        [Fact]
        public void ImageViewerZoomsBetweenOneAndThreeAndClampsThePan()
        {
            var words = OpenWords();
            Tap(All<Image>(Row(words, 0)).Last());
            var viewer = (ImageViewerPage)Shown;
            var picture = viewer.Content;

            Activate(viewer, "Zoom In");
            // Zoom In and Zoom Out change the scale by 0.25, and tapping the picture at scale 1
            // gives 1.5.
            Assert.Equal(1.25, picture.Scale);
            Activate(viewer, "Zoom Out");
            Assert.Equal(1, picture.Scale);
            Tap(picture);
            Assert.Equal(1.5, picture.Scale);
            for (var i = 0; i < 8; i++)
                Activate(viewer, "Zoom In");
            // Eight more steps from 1.5 would reach 3.5, but the scale stops at 3.
            Assert.Equal(3, picture.Scale);

            var pan = picture.GestureRecognizers.OfType<PanGestureRecognizer>().Single();
            pan.SendPanStarted(picture, 1);
            pan.SendPan(picture, 400, -10, 1);
            pan.SendPanCompleted(picture, 1);
            // At scale 3 a pan of 400 to the right is clamped to (3 * 100 - 100) / 2 = 100. Y
            // moves by -10 times the scale from 0.5, giving -29.5.
            Assert.Equal((3 * 100 - 100) / 2, picture.TranslationX);
            Assert.Equal(0.5 - 10 * 3, picture.TranslationY);

            Activate(viewer, "Zoom Out");
            Activate(viewer, "Zoom Out");
            // Two steps down from 3 give 2.5.
            Assert.Equal(2.5, picture.Scale);
            for (var i = 0; i < 6; i++)
                Activate(viewer, "Zoom Out");
            Assert.Equal(1, picture.Scale);
            // Six more steps reach the minimum of 1, and X keeps its clamped 100.
            Assert.Equal(100, picture.TranslationX);
            // A further Zoom Out at the minimum leaves the scale at 1 but sets X to 0.5.
            Activate(viewer, "Zoom Out");
            Assert.Equal(1, picture.Scale);
            Assert.Equal(0.5, picture.TranslationX);
        }
    }
}
