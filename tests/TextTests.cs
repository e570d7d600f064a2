/*
 * Checks language lists and text lookups for drive 0 and for offline text maps. Drive texts come
 * from UploadAndParseLanguageFiles or from saved bytes handed back through SetLanguageParsingInfo.
 * Offline maps are built from files by ReadAndParseOfflineLanguageFiles and looked up by the map
 * id it returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace PhloemCommWrapper.Tests
{
    /// <summary>
    /// Languages and texts of drive 0 (languages 1 and 49) and offline text maps.
    /// </summary>
    public class TextTests : DriveFixture
    {
        [Fact]
        public void DriveListsItsLanguagesAndRefusesOthers()
        {
            Assert.Equal(0, W.ReadSupportedLanguages(0, 0));
            Assert.Equal(2, W.GetNumberOfSupportedLanguages(0, 0));
            Assert.Equal(1U, W.GetSupportedLanguage(0, 0, 0));
            Assert.Equal(49U, W.GetSupportedLanguage(0, 0, 1));
            Assert.Equal(0, W.ChangeLanguage(0, 0, 49));
            // Language 2 is not in the drive's list, so changing to it and uploading it are both
            // refused.
            Assert.Equal(1, W.ChangeLanguage(0, 0, 2));
            Assert.Equal(1, W.UploadAndParseLanguageFiles(0, 0, 2));
        }

        [Fact]
        public void UploadedTextsAreFoundByIdsAndFollowTheConditionalParameter()
        {
            // Default texts answer before any upload, while drive texts such as fault texts stay
            // empty until one.
            Assert.Equal("Running", W.GetDefaultTextItem32(0, 0, 41));
            Assert.Equal("Stopped", W.GetDefaultTextItem64(0, 0, 10000000000));
            Assert.Equal("", W.GetFaultText(0, 0, 8721, 0));

            Assert.Equal(0, W.UploadAndParseLanguageFiles(0, 0, 1));
            Assert.Equal("Ready", W.GetTextItem(0, 0, 40));
            Assert.Equal("Drehzahl ü", W.GetParameterName(0, 0, 1, 1));
            Assert.Equal("Hand", W.GetParameterValueName(0, 0, 1, 2, 2));
            Assert.Equal("", W.GetParameterValueName(0, 0, 1, 2, 3));
            Assert.Equal("Auto bit", W.GetParameterBitName(0, 0, 1, 2, 0));

            // The bit name follows the conditional parameter as it stood at upload: after 2 is
            // written to the parameter at group position 0, position 1, a new upload gives Hand
            // bit.
            W.Param_WriteValue(0, 0, 0, 1, 2);
            W.UploadAndParseLanguageFiles(0, 0, 1);
            Assert.Equal("Hand bit", W.GetParameterBitName(0, 0, 1, 2, 0));
            W.UploadAndParseLanguageFiles(0, 0, 49);
            Assert.Equal("Überstrom", W.GetFaultText(0, 0, 8721, 0));
        }

        [Fact]
        public void ParsingInfoBringsTheTextsBackWithoutAnUpload()
        {
            byte[] info = { 1 };
            // Before any upload the parsing info comes back as an empty array.
            Assert.Equal(0, W.GetLanguageParsingInfo(0, 0, ref info));
            Assert.Empty(info);
            W.UploadAndParseLanguageFiles(0, 0, 1);
            Assert.Equal(0, W.GetLanguageParsingInfo(0, 0, ref info));

            // Browsing again rebuilds the channel and drive lists and drops the uploaded texts,
            // until SetLanguageParsingInfo hands back the saved bytes.
            W.BrowseChannels();
            W.InitCommunication(0);
            W.Channel_BrowseDrives(0);
            Assert.Equal("", W.GetFaultText(0, 0, 8721, 0));
            Assert.Equal(0, W.SetLanguageParsingInfo(0, 0, ref info));
            Assert.Equal("Overcurrent", W.GetFaultText(0, 0, 8721, 0));
            Assert.Equal("Drehzahl ü", W.GetParameterName(0, 0, 1, 1));
        }

        [Fact]
        public void OfflineMapTakesTextsFromEveryFileByTheGivenParameters()
        {
            List<ConditionalParameter> parameters = new List<ConditionalParameter> { new ConditionalParameter(1, 2, 2) };
            // A map takes texts from all its files; with this conditional parameter its bit name
            // reads Hand bit.
            int map = W.ReadAndParseOfflineLanguageFiles(new List<string> { "data/en.txt", "data/extra.txt" }, parameters);
            Assert.True(map > 0);
            Assert.Equal("Overcurrent", W.GetFaultText(map, 8721, 0));
            Assert.Equal("Warm", W.GetAlarmText(map, 300, 0));
            Assert.Equal("Hand bit", W.GetParameterBitName(map, 1, 2, 0));
            int other = W.ReadAndParseOfflineLanguageFiles(new List<string> { "data/de.txt" }, new List<ConditionalParameter>());
            Assert.Equal("Überstrom", W.GetFaultText(other, 8721, 0));

            // An empty file list answers -1 and a missing file answers -2 instead of a map id.
            Assert.Equal(-1, W.ReadAndParseOfflineLanguageFiles(new List<string>(), parameters));
            Assert.Equal(-2, W.ReadAndParseOfflineLanguageFiles(new List<string> { "data/missing.txt" }, parameters));

            // Destroying one map leaves the other in place; DestroyAllOffLineTexts removes both.
            W.DestroyOffLineTexts(map);
            Assert.Equal("", W.GetFaultText(map, 8721, 0));
            Assert.Equal("Überstrom", W.GetFaultText(other, 8721, 0));
            W.DestroyAllOffLineTexts();
            Assert.Equal("", W.GetFaultText(other, 8721, 0));
        }

        /// <summary>
        /// data/all.txt holds "Key 1 ...=Key" for every lookup; each lookup, by map id and by
        /// channel and drive, must find its own key's text.
        /// </summary>
        [Fact]
        public void EveryTextLookupFindsItsTextInBothForms()
        {
            int map = W.ReadAndParseOfflineLanguageFiles(new List<string> { "data/all.txt" }, new List<ConditionalParameter>());
            byte[] info = File.ReadAllBytes("data/all.txt");
            W.SetLanguageParsingInfo(0, 0, ref info);
            // Every public method that returns a string and starts with Get, except the GetDefault
            // ones, counts as a lookup; 80 are expected.
            var lookups = typeof(PhloemWrapper).GetMethods().Where(m => m.ReturnType == typeof(string) && m.Name.StartsWith("Get") && !m.Name.StartsWith("GetDefault"));
            foreach (var lookup in lookups)
            {
                var parameters = lookup.GetParameters();
                bool byMap = parameters[0].Name == "mapid";
                // A map lookup gets the map id as its first argument, and a drive lookup gets
                // channel 0 and drive 0. Every further argument is 1, converted to the parameter's
                // type, and the result must equal the method name without Get.
                object[] args = parameters.Select((p, k) => Convert.ChangeType(k == 0 ? (byMap ? map : 0) : (k == 1 && !byMap ? 0 : 1), p.ParameterType)).ToArray();
                Assert.Equal(lookup.Name.Substring(3), lookup.Invoke(W, args));
            }
            Assert.Equal(80, lookups.Count());
        }
    }
}
