/*
 * Declares copying a named resource into a destination folder.
 */
namespace EnglishVocabulary.Core.Services
{
    public interface IFileSystem
    {
        void CopyResource(string resourceName, string destinationFolder); 
    }
}
