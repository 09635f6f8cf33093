/*
 * Checks that Localization takes its texts from the thread's current culture when it is
 * constructed. Each listed culture must give non-empty texts, a failure message that differs from
 * the en-US one, and a right-to-left flag set only for ar-AE and he-IL. An unlisted culture must
 * keep the en-US texts. Every instance is built through LocalizationFor, which changes the thread
 * culture and then restores it.
 */
using System.Globalization;
using System.Threading;
using Xunit;

namespace VelleTro.Tests
{
    public class LocalizationTests
    {
        // The cultures that Localization lists, as CultureInfo names.
        private static readonly string[] Cultures =
        {
            "ar-AE", "bg-BG", "da-DK", "de-DE", "el-GR", "es-ES", "et-EE", "fi-FI", "fr-FR", "he-IL",
            "hr-HR", "hu-HU", "it-IT", "ja-JP", "ko-KR", "lt-LT", "lv-LV", "nb-NO", "nl-NL", "pl-PL",
            "pt-BR", "pt-PT", "ro-RO", "ru-RU", "sk-SK", "sl-SI", "sr-Latn-RS", "sv-SE", "th-TH", "tr-TR",
            "uk-UA", "zh-CN", "zh-Hans", "zh-Hant", "zh-TW"
        };

        // Localization as MainWindow creates it, for the thread's current culture.
        private static Localization LocalizationFor(string culture)
        {
            // The caller's culture is saved so that the finally block can restore it even if the
            // constructor throws; otherwise later tests on this thread would run under the last
            // culture set here.
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
                // The tests compare texts after the culture has been restored, so they rely on
                // Localization choosing its texts here, during construction.
                return new Localization();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }

        [Fact]
        public void Each_listed_culture_gets_its_own_texts_and_only_ar_AE_and_he_IL_read_right_to_left()
        {
            // The en-US instance is the baseline. A listed culture that fell back to English would
            // match its failure message and fail the NotEqual check.
            Localization english = LocalizationFor("en-US");
            foreach (string culture in Cultures)
            {
                Localization localized = LocalizationFor(culture);
                // The culture name is the assertion message, so a failure reports which culture
                // broke.
                Assert.False(string.IsNullOrEmpty(localized._progressbar_caption), culture);
                Assert.False(string.IsNullOrEmpty(localized._message_failed), culture);
                Assert.False(string.IsNullOrEmpty(localized._message_nosupportedhw), culture);
                Assert.False(string.IsNullOrEmpty(localized._OKStr), culture);
                Assert.NotEqual(english._message_failed, localized._message_failed);
                // The expected flag is true for exactly the two right-to-left cultures and false
                // for every other listed culture.
                Assert.Equal(culture == "ar-AE" || culture == "he-IL", localized._RtoL);
            }
        }

        [Fact]
        public void An_unlisted_culture_keeps_the_en_US_texts()
        {
            // is-IS is not in Cultures, so this exercises the fallback, and the expected strings
            // are the en-US defaults.
            Localization localized = LocalizationFor("is-IS");
            Assert.Equal("Initializing application. Please wait...", localized._progressbar_caption);
            Assert.Equal("Failed to initialize application.", localized._message_failed);
            Assert.Equal("No supported device found.", localized._message_nosupportedhw);
            Assert.Equal("OK", localized._OKStr);
            Assert.False(localized._RtoL);
        }
    }
}
