/*
 * Plain result values for the finish screen: this game's score and the overall score.
 */
namespace EnglishVocabulary.Core.ViewModels
{
    public class FinishViewModel: NotifiedModel
    {
        public int GameScore { get; set; }
        public int OverallScore { get; set; }
    }
}
