/*
 * Picks localized strings from the current culture: a progress caption, a failure message, a
 * no-supported-device message and the OK button text. Each field starts with the en_US resource.
 * The constructor turns the culture name into resource-suffix form and compares it
 * case-insensitively against a fixed list. On a match it replaces all four fields with that
 * culture's resources, and for two cultures it also sets the right-to-left flag. A culture outside
 * the list keeps English, and any exception resets the three messages to built-in English text.
 */
using System.Globalization;

namespace VelleTro
{
    /// <summary>
    /// Localized string resources
    /// </summary>

    public class Localization
    {
        /// <summary>
        /// True only after the ar_AE or he_IL branch runs; MainWindow reads it to decide on which
        /// side of an error code the localized failure text goes.
        /// </summary>
        public bool _RtoL = false;
        /// <summary>
        /// Field initializers run before the constructor body, so these en_US values are what
        /// remains for every culture that has no branch of its own.
        /// </summary>
        public string _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_en_US; 
        public string _message_failed = VelleTro.Properties.Resources.message_failed_en_US;
        public string _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_en_US; 
        /// <summary>
        /// Unlike the three messages, this OK text is not assigned in the catch block, so it keeps
        /// whatever value it had when an exception was raised.
        /// </summary>
        public string _OKStr = VelleTro.Properties.Resources.OK_en_US;

        public Localization() 
        {
            try
            {
                // Reads the calling thread's current culture; its Name has a form such as "de-DE",
                // or is empty for the invariant culture, which matches no branch and keeps
                // English.
                CultureInfo ci = CultureInfo.CurrentCulture;
                string country = ci.Name;
                // Replace swaps every hyphen, not just the first, so "de-DE" becomes "de_DE" and
                // "sr-Latn-RS" becomes "sr_Latn_RS", matching the suffixes of the resource names.
                country = country.Replace('-', '_');
                // Compare with ignoreCase true returns 0 for equal text whatever the letter case,
                // so "AR_ae" matches too; the first matching branch wins and the rest are skipped.
                if (string.Compare(country, "ar_AE", true) == 0)
                {
                    // Reached for "ar-AE"; another Arabic region such as "ar-SA" normalizes to a
                    // different name, stays in English and leaves the flag false.
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_ar_AE; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_ar_AE;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_ar_AE; 
                    _OKStr = VelleTro.Properties.Resources.OK_ar_AE; 
                    // Setting this makes MainWindow place the localized failure text after the
                    // error code instead of before it.
                    _RtoL = true;
                }
                else if (string.Compare(country, "bg_BG", true) == 0)
                {
                    // Only the exact region matters: "bg-BG" matches, while a neutral name such as
                    // "bg" falls through every branch to English.
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_bg_BG; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_bg_BG;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_bg_BG; 
                    _OKStr = VelleTro.Properties.Resources.OK_bg_BG; 
                }
                else if (string.Compare(country, "da_DK", true) == 0)
                {
                    // Each branch assigns the same four fields from resources named with its
                    // suffix, so adding a language means adding four resources and a new branch
                    // that tests that suffix.
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_da_DK; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_da_DK;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_da_DK; 
                    _OKStr = VelleTro.Properties.Resources.OK_da_DK; 
                }
                else if (string.Compare(country, "de_DE", true) == 0)
                {
                    // Only Germany's culture matches; "de-AT" or "de-CH" become "de_AT" and
                    // "de_CH", fail every comparison and get English.
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_de_DE; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_de_DE;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_de_DE; 
                    _OKStr = VelleTro.Properties.Resources.OK_de_DE; 
                }
                else if (string.Compare(country, "el_GR", true) == 0)
                {
                    // Like most branches, this one only swaps which resource strings are read;
                    // nothing about message order changes unless _RtoL is set.
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_el_GR; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_el_GR;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_el_GR; 
                    _OKStr = VelleTro.Properties.Resources.OK_el_GR; 
                }
                else if (string.Compare(country, "es_ES", true) == 0)
                {
                    // Spanish matches only the Spain culture; "es-MX" normalizes to "es_MX", finds
                    // no branch, and the user sees the en_US defaults.
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_es_ES; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_es_ES;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_es_ES; 
                    _OKStr = VelleTro.Properties.Resources.OK_es_ES; 
                }
                else if (string.Compare(country, "et_EE", true) == 0)
                {
                    // The order of the branches does not affect the result, because the names
                    // tested are all distinct and a culture name can match at most one of them.
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_et_EE; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_et_EE;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_et_EE; 
                    _OKStr = VelleTro.Properties.Resources.OK_et_EE; 
                }
                else if (string.Compare(country, "fi_FI", true) == 0)
                {
                    // Only "fi-FI" lands here; the Swedish-language Finland culture "sv-FI"
                    // reaches neither this branch nor the sv_SE one.
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_fi_FI; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_fi_FI;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_fi_FI; 
                    _OKStr = VelleTro.Properties.Resources.OK_fi_FI; 
                }
                else if (string.Compare(country, "fr_FR", true) == 0)
                {
                    // "fr-CA" becomes "fr_CA" and so gets English, not these French resources.
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_fr_FR; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_fr_FR;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_fr_FR; 
                    _OKStr = VelleTro.Properties.Resources.OK_fr_FR; 
                }
                else if (string.Compare(country, "he_IL", true) == 0)
                {
                    // Hebrew is the second and last culture that also sets the right-to-left flag.
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_he_IL; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_he_IL;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_he_IL; 
                    _OKStr = VelleTro.Properties.Resources.OK_he_IL; 
                    _RtoL = true;
                }
                else if (string.Compare(country, "hr_HR", true) == 0)
                {
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_hr_HR; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_hr_HR;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_hr_HR; 
                    _OKStr = VelleTro.Properties.Resources.OK_hr_HR; 
                }
                else if (string.Compare(country, "hu_HU", true) == 0)
                {
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_hu_HU; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_hu_HU;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_hu_HU; 
                    _OKStr = VelleTro.Properties.Resources.OK_hu_HU; 
                }
                else if (string.Compare(country, "it_IT", true) == 0)
                {
                    // "it-CH" normalizes to "it_CH" and matches neither this branch nor any other.
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_it_IT; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_it_IT;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_it_IT; 
                    _OKStr = VelleTro.Properties.Resources.OK_it_IT; 
                }
                else if (string.Compare(country, "ja_JP", true) == 0)
                {
                    // Culture names compare as text, so a system reporting "ja-JP" lands here and
                    // no later branch is evaluated.
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_ja_JP; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_ja_JP;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_ja_JP; 
                    _OKStr = VelleTro.Properties.Resources.OK_ja_JP; 
                }
                else if (string.Compare(country, "ko_KR", true) == 0)
                {
                    // Each branch other than ar_AE and he_IL leaves _RtoL at its initial false,
                    // since only those two set it to true.
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_ko_KR; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_ko_KR;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_ko_KR; 
                    _OKStr = VelleTro.Properties.Resources.OK_ko_KR; 
                }
                else if (string.Compare(country, "lt_LT", true) == 0)
                {
                    // lt_LT and lv_LV differ in a single letter; because the comparison is exact
                    // apart from case, the two stay apart.
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_lt_LT; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_lt_LT;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_lt_LT; 
                    _OKStr = VelleTro.Properties.Resources.OK_lt_LT; 
                }
                else if (string.Compare(country, "lv_LV", true) == 0)
                {
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_lv_LV; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_lv_LV;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_lv_LV; 
                    _OKStr = VelleTro.Properties.Resources.OK_lv_LV; 
                }
                else if (string.Compare(country, "nb_NO", true) == 0)
                {
                    // Only Bokmål under "nb-NO" matches; Norwegian Nynorsk ("nn-NO") falls back to
                    // English.
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_nb_NO; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_nb_NO;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_nb_NO; 
                    _OKStr = VelleTro.Properties.Resources.OK_nb_NO; 
                }
                else if (string.Compare(country, "nl_NL", true) == 0)
                {
                    // "nl-BE" normalizes to "nl_BE" and is not matched by this Dutch branch.
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_nl_NL; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_nl_NL;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_nl_NL; 
                    _OKStr = VelleTro.Properties.Resources.OK_nl_NL; 
                }
                else if (string.Compare(country, "pl_PL", true) == 0)
                {
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_pl_PL; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_pl_PL;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_pl_PL; 
                    _OKStr = VelleTro.Properties.Resources.OK_pl_PL; 
                }
                else if (string.Compare(country, "pt_BR", true) == 0)
                {
                    // Portuguese has two separate branches, Brazil here and Portugal next, each
                    // with its own resource set; any other Portuguese region gets English.
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_pt_BR; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_pt_BR;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_pt_BR; 
                    _OKStr = VelleTro.Properties.Resources.OK_pt_BR; 
                }
                else if (string.Compare(country, "pt_PT", true) == 0)
                {
                    // Portugal's set; Brazil's culture stops at the preceding branch and never
                    // reaches this comparison.
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_pt_PT; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_pt_PT;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_pt_PT; 
                    _OKStr = VelleTro.Properties.Resources.OK_pt_PT; 
                }
                else if (string.Compare(country, "ro_RO", true) == 0)
                {
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_ro_RO; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_ro_RO;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_ro_RO; 
                    _OKStr = VelleTro.Properties.Resources.OK_ro_RO; 
                }
                else if (string.Compare(country, "ru_RU", true) == 0)
                {
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_ru_RU; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_ru_RU;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_ru_RU; 
                    _OKStr = VelleTro.Properties.Resources.OK_ru_RU; 
                }
                else if (string.Compare(country, "sk_SK", true) == 0)
                {
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_sk_SK; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_sk_SK;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_sk_SK; 
                    _OKStr = VelleTro.Properties.Resources.OK_sk_SK; 
                }
                else if (string.Compare(country, "sl_SI", true) == 0)
                {
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_sl_SI; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_sl_SI;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_sl_SI; 
                    _OKStr = VelleTro.Properties.Resources.OK_sl_SI; 
                }
                else if (string.Compare(country, "sr_Latn_RS", true) == 0)
                {
                    // This three-part name matches only because Replace converted both hyphens; a
                    // Serbian culture with a different script part falls back to English.
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_sr_Latn_RS; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_sr_Latn_RS;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_sr_Latn_RS; 
                    _OKStr = VelleTro.Properties.Resources.OK_sr_Latn_RS; 
                }
                else if (string.Compare(country, "sv_SE", true) == 0)
                {
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_sv_SE; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_sv_SE;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_sv_SE; 
                    _OKStr = VelleTro.Properties.Resources.OK_sv_SE; 
                }
                else if (string.Compare(country, "th_TH", true) == 0)
                {
                    // Thai uses its own resource set and keeps the right-to-left flag false.
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_th_TH; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_th_TH;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_th_TH; 
                    _OKStr = VelleTro.Properties.Resources.OK_th_TH; 
                }
                else if (string.Compare(country, "tr_TR", true) == 0)
                {
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_tr_TR; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_tr_TR;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_tr_TR; 
                    _OKStr = VelleTro.Properties.Resources.OK_tr_TR; 
                }
                else if (string.Compare(country, "uk_UA", true) == 0)
                {
                    // There are no branches for English cultures at all; those always keep the
                    // en_US initializer values.
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_uk_UA; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_uk_UA;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_uk_UA; 
                    _OKStr = VelleTro.Properties.Resources.OK_uk_UA; 
                }
                else if (string.Compare(country, "zh_CN", true) == 0)
                {
                    // Chinese is matched four ways: the regional names zh_CN and zh_TW, and the
                    // script-only neutral names zh_Hans and zh_Hant that a culture such as
                    // "zh-Hans" reports; "zh-HK" matches none of them.
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_zh_CN; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_zh_CN;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_zh_CN; 
                    _OKStr = VelleTro.Properties.Resources.OK_zh_CN; 
                }
                else if (string.Compare(country, "zh_Hans", true) == 0)
                {
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_zh_Hans; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_zh_Hans;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_zh_Hans; 
                    _OKStr = VelleTro.Properties.Resources.OK_zh_Hans; 
                }
                else if (string.Compare(country, "zh_Hant", true) == 0)
                {
                    // This is the traditional-script neutral culture; a system reporting "zh-TW"
                    // is caught by the final branch instead.
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_zh_Hant; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_zh_Hant;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_zh_Hant; 
                    _OKStr = VelleTro.Properties.Resources.OK_zh_Hant; 
                }
                else if (string.Compare(country, "zh_TW", true) == 0)
                {
                    // This is the last branch; a name matching none of them leaves every field at
                    // its initializer value, without error.
                    _progressbar_caption = VelleTro.Properties.Resources.progressbar_caption_zh_TW; 
                    _message_failed = VelleTro.Properties.Resources.message_failed_zh_TW;
                    _message_nosupportedhw = VelleTro.Properties.Resources.message_nosupportedhw_zh_TW; 
                    _OKStr = VelleTro.Properties.Resources.OK_zh_TW; 
                }
            }
            catch (System.Exception)
            {
                // Any exception inside the try lands here; it replaces the three messages with
                // literal English text and clears the right-to-left flag.
                _progressbar_caption = "Initializing application. Please wait..."; 
                _message_failed = "Failed to initialize application.";
                _message_nosupportedhw = "No supported device found."; 
                _RtoL = false;
            }
        }
    }
}
