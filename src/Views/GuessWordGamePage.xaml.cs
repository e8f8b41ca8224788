/*
 * Runs a four-option word-guessing quiz for one category, with all game state held by a
 * GuessOptionGameEngine built from that category and 20. The page only displays the step view
 * model the engine returns, by making it the BindingContext. Option taps pass the chosen option to
 * HandleStep. After every step change, the speak button is shown only once the step is answered.
 * When the engine reports completion, the current step's score goes to a finish page.
 */
using System;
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
    public partial class GuessWordGamePage : ContentPage
    {
        private readonly IGameEngine<GuessStepViewModel> _gameEngine;
        private MainPage MainPage => Application.Current.MainPage as MainPage;

        public GuessWordGamePage(Category category)
        {
            InitializeComponent();

            Localize();
            RemoveAd();

            _gameEngine = new GuessOptionGameEngine(category, 20);
            // InitGame must run before SetButtonSpeakVisibility, which reads IsAnswered from the
            // BindingContext.
            BindingContext = _gameEngine.InitGame();

            SetButtonSpeakVisibility();
        }

        private async Task ShowFinishPage()
        {
            var currentStep = BindingContext as GuessStepViewModel;
            await MainPage.NavigateToPage(new NavigationPage(new FinishPage(currentStep.Score)));
        }

        private void ButtonNextOnClicked(object sender, EventArgs e)
        {
            // Clearing first makes every binding re-evaluate, even if the engine hands back the
            // same step object.
            BindingContext = null;
            BindingContext = _gameEngine.GoToNextStep();
            SetButtonSpeakVisibility();
        }

        private void ButtonPrevOnClicked(object sender, EventArgs e)
        {
            BindingContext = null;
            BindingContext = _gameEngine.GoToPrevStep();
            SetButtonSpeakVisibility();
        }

        private async void ButtonSpeakOnClicked(object sender, EventArgs e)
        {
            await _gameEngine.Speak(true);
        }

        private async void ButtonOnClicked(object sender, EventArgs e)
        {
            var button = sender as Button;
            // A sender other than the four option buttons keeps index 0.
            var buttonIndex = 0;
            if (button == Button0) buttonIndex = 0;
            if (button == Button1) buttonIndex = 1;
            if (button == Button2) buttonIndex = 2;
            if (button == Button3) buttonIndex = 3;

            var step = BindingContext as GuessStepViewModel;
            // BindingContext is not reassigned here, so answer feedback depends on the engine
            // updating this step object.
            _gameEngine.HandleStep(step.Options[buttonIndex]);

            if (_gameEngine.IsCompleted())
                await ShowFinishPage();
            // Also runs after the finish page has been navigated to.
            SetButtonSpeakVisibility();
        }

        private async void ImageOnTapped(object sender, EventArgs e)
        {
            var step = BindingContext as GuessStepViewModel;
            await Navigation.PushAsync(new ImageViewerPage(new ImageViewerViewModel(step.CorrectOption.Word)));
        }

        private void SetButtonSpeakVisibility()
        {
            var bindingContext = BindingContext as GuessStepViewModel;
            ButtonSpeak.IsVisible = bindingContext.IsAnswered;
        }

        private void Localize()
        {
            var localizer = DependencyService.Get<ILocalizer>();
            Title = localizer.GetString("GuessWordGamePage.Title");
            LabelScoreDescription.Text = localizer.GetString("GuessWordGamePage.LabelScoreDescription");
        }

        private void RemoveAd()
        {
            var appSettings = DependencyService.Get<AppSettings>();
            // Only when IsLite is false, the grid's first child is removed and row 0 is collapsed
            // to zero height.
            if (!appSettings.IsLite)
            {
                Grid.Children.RemoveAt(0);
                Grid.RowDefinitions[0].Height = 0;
            }
        }
    }
}
