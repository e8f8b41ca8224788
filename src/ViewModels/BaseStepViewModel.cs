/*
 * Shared state of one game step. The answered flag, score and progress raise change notifications
 * through SetProperty, while StepDescription is a plain property set before the step is shown.
 */
namespace EnglishVocabulary.Core.ViewModels
{
    public class BaseStepViewModel: NotifiedModel
    {
        private int _score;
        private double _progress;
        private bool _isAnswered;

        public bool IsAnswered
        {
            get => _isAnswered;
            set => SetProperty(ref _isAnswered, value);
        }

        public string StepDescription { get; set; }
        public int Score
        {
            get => _score;
            set => SetProperty(ref _score, value);
        }
        public double Progress
        {
            get => _progress;
            set => SetProperty(ref _progress, value);
        }
    }
}
