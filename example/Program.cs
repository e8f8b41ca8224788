using EnglishVocabulary;
using Stubs;

namespace Example
{
    /// <summary>
    /// What a phone's start-up does: Forms.Init, then LoadApplication with the app.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Phone.Init();
            Phone.LoadApplication(new App());
        }
    }
}
