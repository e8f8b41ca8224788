/*
 * Runs a picture-guessing round. The constructor builds a GuessOptionGameEngine for the given
 * category and binds the page to the step it returns. Each navigation or tap then replaces the
 * BindingContext with a step from the engine and calls InitControls to reset which controls show.
 * A tap maps one of four images to an option index and passes that option to the engine. Once the
 * engine reports completion, the finish page opens with the current step's score.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using EnglishVocabulary.Core.Game;
using EnglishVocabulary.Core.Services;
using EnglishVocabulary.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EnglishVocabulary.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GuessPictureGamePage : ContentPage
    {
        private readonly IGameEngine<GuessStepViewModel> _gameEngine;
        private GuessGameType _type;


        /// <summary>
        /// The cast yields null when the application's main page is not a MainPage.
        /// </summary>
        private MainPage MainPage
        {
            get { return Xamarin.Forms.Application.Current.MainPage as MainPage; }
        }

        public GuessPictureGamePage(Models.Category category, GuessGameType type)
        {
            // _type is set before Localize and InitControls because both read it to pick the title
            // and the visible controls.
            _type = type;

            this.InitializeComponent();
            this.Localize();
            // InitializeComponent runs first because Localize and RemoveAd use named controls from
            // the XAML.
            this.RemoveAd();

            _gameEngine = new GuessOptionGameEngine(category, 20);
            this.BindingContext = _gameEngine.InitGame();

            this.InitControls();

        }

        void InitControls()
        {
            var step = this.BindingContext as GuessStepViewModel;

            // Before an answer, Text mode shows the word label and its speak button, while Listen
            // mode shows only the audio button; after an answer, the word is shown in both modes.
            if (!step.IsAnswered)
            {
                this.LabelOptionText.IsVisible = this._type == GuessGameType.Text;
                this.ButtonNavSpeak.IsVisible = this._type == GuessGameType.Text;
                this.ButtonSpeak.IsVisible = this._type == GuessGameType.Listen;
            }
            else
            {
                this.LabelOptionText.IsVisible = true;
                this.ButtonNavSpeak.IsVisible = true;
                this.ButtonSpeak.IsVisible = false;
            }
        }

        async Task ShowFinishPage()
        {
            var currentStep = this.BindingContext as GuessStepViewModel;
            await this.MainPage.NavigateToPage(new NavigationPage(new FinishPage(currentStep.Score)));
        }

        void ButtonNextOnClicked(object sender, EventArgs e)
        {
            this.BindingContext = this._gameEngine.GoToNextStep();
            this.InitControls();
        }

        void ButtonPrevOnClicked(object sender, EventArgs e)
        {
            this.BindingContext = this._gameEngine.GoToPrevStep();
            this.InitControls();
        }

        async void ButtonSpeakOnClicked(object sender, EventArgs e)
        {
            await _gameEngine.Speak(false);
        }

        async void ImageOnTapped(object sender, EventArgs e)
        {
            var control = sender as Xamarin.Forms.Image;
            int imageIndex = 0;
            // A sender that matches none of the four images leaves the index at 0, so the first
            // option is chosen.
            if (control == this.Image0) imageIndex = 0;
            if (control == this.Image1) imageIndex = 1;
            if (control == this.Image2) imageIndex = 2;
            if (control == this.Image3) imageIndex = 3;

            var step = this.BindingContext as GuessStepViewModel;

            _gameEngine.HandleStep(step.Options[imageIndex]);
            this.InitControls();

            // ShowFinishPage reads Score from the current BindingContext, so this runs after
            // HandleStep has updated that step.
            if (this._gameEngine.IsCompleted()) await this.ShowFinishPage();
        }

        void Localize()
        {
            var localizer = DependencyService.Get<ILocalizer>();
            if(_type == GuessGameType.Text)
                this.Title = localizer.GetString("GuessPictureGamePage.Title");
            else if (_type == GuessGameType.Listen)
                this.Title = localizer.GetString("GuessPictureGamePage.TitleListen");

            this.LabelScoreDescription.Text = localizer.GetString("GuessPictureGamePage.LabelScoreDescription");
        }

        void RemoveAd()
        {
            var settings = DependencyService.Get<Models.AppSettings>();
            // When IsLite is false, the grid's first child is removed and row 0's height is set to
            // zero, so no empty band remains.
            if (!settings.IsLite)
            {
                this.Grid.Children.RemoveAt(0);
                this.Grid.RowDefinitions[0].Height = 0;
            }
        }
    }
}
