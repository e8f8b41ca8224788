/*
 * Runs a word-building game screen on top of a BuildWordGameEngine, which creates, checks and
 * moves between steps. Each step the engine returns becomes the page's BindingContext and is drawn
 * as two rows of letter buttons: the target word and the mixed letters. Letter taps, help, next
 * and previous all go through the engine, and the speak button's visibility is then refreshed from
 * the step's IsAnswered. When the engine reports completion, the page navigates to a finish page
 * that shows the current step's score. Several handlers read the step back from BindingContext, so
 * LoadStep must have run before any of them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EnglishVocabulary.Core.Game;
using EnglishVocabulary.Core.Models;
using EnglishVocabulary.Core.Services;
using EnglishVocabulary.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EnglishVocabulary.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BuildWordGamePage : ContentPage
    {
        /// <summary>
        /// Casts the application's current root page to MainPage on every access; it is used only
        /// to navigate to the finish page.
        /// </summary>
        private MainPage MainPage => Xamarin.Forms.Application.Current.MainPage as MainPage;

        private readonly IGameEngine<BuildStepViewModel> _gameEngine;

        public BuildWordGamePage(Category category)
        {
            // InitializeComponent must run first because Localize and RemoveAd change named
            // elements that the XAML creates.
            InitializeComponent();
            Localize();
            RemoveAd();

            _gameEngine = new BuildWordGameEngine(category, -1);
            LoadStep(_gameEngine.InitGame());
        }

        private void LoadStep(BuildStepViewModel step)
        {
            // SetButtonSpeakVisibility reads the step from BindingContext, so it has to be set
            // before the call below.
            BindingContext = step;

            // Only the target-word row gets State triggers, so only those buttons change colour as
            // the answer is built.
            AddLettersToGrid(CorrectWord, step.Letters, true);
            AddLettersToGrid(MixedWord, step.MixedLetters);

            SetButtonSpeakVisibility();
        }

        private async Task ShowFinishPage()
        {
            var currentStep = BindingContext as BuildStepViewModel;
            await MainPage.NavigateToPage(new NavigationPage(new FinishPage(currentStep.Score)));
        }

        private void ButtonNextOnClicked(object sender, EventArgs e)
        {
            LoadStep(_gameEngine.GoToNextStep());
        }

        private void ButtonPrevOnClicked(object sender, EventArgs e)
        {
            LoadStep(_gameEngine.GoToPrevStep());
        }

        private async void ButtonSpeakOnClicked(object sender, EventArgs e)
        {
            await _gameEngine.Speak(true);
        }

        private async void ImageOnTapped(object sender, EventArgs e)
        {
            var step = BindingContext as BuildStepViewModel;
            await Navigation.PushAsync(new ImageViewerPage(new ImageViewerViewModel(step.CorrectOption.Word)));
        }

        /// <summary>
        /// Rebuilds the grid from scratch: a 5-star spacer, one 42-unit column per letter, then a
        /// trailing 5-star spacer, which centres the letters. For example, 4 letters give 6
        /// columns, with the buttons in columns 1 to 4.
        /// </summary>
        private void AddLettersToGrid(Grid grid, IList<LetterViewModel> letters, bool addTriggers = false)
        {
            grid.ColumnDefinitions.Clear();
            grid.Children.Clear();

            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });

            // Starts at 1 so that the leading spacer column stays empty.
            var col = 1;
            foreach (var letter in letters)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(42) });

                var button = new Button
                {
                    BindingContext = letter,
                    FontSize = 28,
                    FontAttributes = FontAttributes.Bold,
                    CornerRadius = 10,
                    Padding = 1,
                    Margin = 1
                };
                button.SetBinding(Button.TextProperty, "Text");
                button.Clicked += ButtonLetterOnClicked;

                if (addTriggers) CreateButtonStateTriggers(button);

                Grid.SetRow(button, 0);
                Grid.SetColumn(button, col++);
                grid.Children.Add(button);
            }

            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
        }

        /// <summary>
        /// A button with State.Correct gets CorrectColor and one with State.Default gets
        /// ButtonBackColor; no trigger here sets a colour for any other State value.
        /// </summary>
        private void CreateButtonStateTriggers(Button button)
        {
            var correctTrigger = new DataTrigger(typeof(Button));
            correctTrigger.Binding = new Binding { Path = "State" };
            correctTrigger.Value = State.Correct;
            var correctSetter = new Setter { Property = VisualElement.BackgroundColorProperty, Value = (Color)Application.Current.Resources["CorrectColor"] };
            correctTrigger.Setters.Add(correctSetter);
            button.Triggers.Add(correctTrigger);

            var defaultTrigger = new DataTrigger(typeof(Button));
            defaultTrigger.Binding = new Binding { Path = "State" };
            defaultTrigger.Value = State.Default;
            var defaultSetter = new Setter { Property = VisualElement.BackgroundColorProperty, Value = (Color)Application.Current.Resources["ButtonBackColor"] };
            defaultTrigger.Setters.Add(defaultSetter);
            button.Triggers.Add(defaultTrigger);
        }

        private async void ButtonLetterOnClicked(object sender, EventArgs e)
        {
            var button = sender as Button;
            // Each letter button carries its own LetterViewModel as BindingContext, so the engine
            // receives the letter that was tapped.
            var letter = button.BindingContext as LetterViewModel;
            _gameEngine.HandleStep(letter);

            // Completion is checked after every tap, and the speak button is refreshed even after
            // navigating to the finish page.
            if (_gameEngine.IsCompleted()) await ShowFinishPage();

            SetButtonSpeakVisibility();
        }

        private void HelpToolBarItemOnClicked(object sender, EventArgs e)
        {
            // Help runs only when the engine also implements IGameHelper; otherwise the tap
            // changes nothing except the speak-button refresh.
            var step = BindingContext as BuildStepViewModel;
            (_gameEngine as IGameHelper)?.Help(step);

            SetButtonSpeakVisibility();
        }

        private void SetButtonSpeakVisibility()
        {
            var step = BindingContext as BuildStepViewModel;
            ButtonSpeak.IsVisible = step.IsAnswered;
        }

        private void Localize()
        {
            var localizer = DependencyService.Get<ILocalizer>();
            Title = localizer.GetString("BuildWordGamePage.Title");
            LabelScoreDescription.Text = localizer.GetString("BuildWordGamePage.LabelScoreDescription");
        }

        /// <summary>
        /// The lite build returns early and keeps the ad. Otherwise the first child of Grid is
        /// removed and row 0 collapses to zero height, which assumes the ad is that first child and
        /// sits in row 0.
        /// </summary>
        private void RemoveAd()
        {
            var settings = DependencyService.Get<AppSettings>();
            if (settings.IsLite) return;

            Grid.Children.RemoveAt(0);
            Grid.RowDefinitions[0].Height = 0;
        }
    }
}
