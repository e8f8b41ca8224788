/*
 * Gives the shape of a localization JSON file, a list of id and text pairs.
 */
using System.Collections.Generic;

namespace EnglishVocabulary.Core.Models
{
    public class LocalizationResources
    {
        public IEnumerable<LocalizedString> Strings { get; set; }
    }
}
