/*
 * Turns forum post text into HTML for display. It swaps bracketed emoticon tags for img elements,
 * turns [URL]...[/URL] bodies into links or escaped text, and turns line breaks into <br>.
 * ProcessSpecialTags and ProcessEngSpecialTags run the same steps in the same order and differ
 * only in the image folder: one is a site-rooted path and the other is a path relative to the
 * requesting page. Both pass each [URL] match to FormatUrlTag, which asks IsLinkableUrl whether
 * the scheme may become a link. All members are static and keep no state, so calls can run in any
 * order.
 */
using TorleTia.WebModules.Business;
using System;
using System.Text.RegularExpressions;
using System.Web;

namespace TorleTia.WebModules.Forums.Business
{
    /// <summary>
    /// Derives from BizObject but has only static members, so no instance is needed to call its
    /// methods.
    /// </summary>
    public class Helper : BizObject
    {
        /// <summary>
        /// 将文字中的表情标签和[URL]标签替换为HTML
        /// </summary>
        /// <param name="text">要分析的文本</param>
        /// <returns>深入分析后的文本</returns>
        public static string ProcessSpecialTags(string text)
        {
            // Site-rooted folder, so the image URLs resolve from the host root whatever the path
            // of the page that shows the text.
            string imageFolder = "/Images/Smilies";
            // The literal has no trailing slash, so this branch appends one; the check keeps
            // exactly one slash between folder and file name if the literal is ever written ending
            // in '/'.
            if (!imageFolder.EndsWith("/"))
            {
                imageFolder = imageFolder + "/";
            }
            // Each Replace is ordinal and case-sensitive and replaces every occurrence, so '[:D]'
            // matches but '[:d]' does not. The inserted markup holds no '[', so an img element
            // produced by one step cannot form a tag for a later step. A null text throws on this
            // first Replace.
            text = text.Replace("[(|]", "<img src=\"" + imageFolder + "admire.gif\" border=\"0\"/>");//Vow
            text = text.Replace("[X-(]", "<img src=\"" + imageFolder + "angry.gif\" border=\"0\"/>");//Anger
            text = text.Replace("[=D&]", "<img src=\"" + imageFolder + "bad.gif\" border=\"0\"/>");//Bad
            text = text.Replace("[:&]", "<img src=\"" + imageFolder + "badsmile.gif\" border=\"0\"/>");//BadSmile
            text = text.Replace("[;;)]", "<img src=\"" + imageFolder + "blink.gif\" border=\"0\"/>");//OpenEye
            text = text.Replace("[B-)]", "<img src=\"" + imageFolder + "break.gif\" border=\"0\"/>");//Break
            text = text.Replace("[<):)]", "<img src=\"" + imageFolder + "Cool.gif\" border=\"0\"/>");//Cool
            text = text.Replace("[:^o]", "<img src=\"" + imageFolder + "Coop.gif\" border=\"0\"/>");//Coop
            text = text.Replace("[:((]", "<img src=\"" + imageFolder + "cry.gif\" border=\"0\"/>");//"Cry
            text = text.Replace("[I-)]", "<img src=\"" + imageFolder + "doze.gif\" border=\"0\"/>");//Doze
            text = text.Replace("[=;]", "<img src=\"" + imageFolder + "eye.gif\" border=\"0\"/>");//Eye
            text = text.Replace("[*-:)]", "<img src=\"" + imageFolder + "faint.gif\" border=\"0\"/>");//Faint
            text = text.Replace("[:-L]", "<img src=\"" + imageFolder + "gloomy.gif\" border=\"0\"/>");//Gloomy
            text = text.Replace("[**==]", "<img src=\"" + imageFolder + "good.gif\" border=\"0\"/>");//Good
            text = text.Replace("[:D]", "<img src=\"" + imageFolder + "happy.gif\" border=\"0\"/>");//Happy
            text = text.Replace("[%%-]", "<img src=\"" + imageFolder + "hello.gif\" border=\"0\"/>");//Hello
            text = text.Replace("[~o)]", "<img src=\"" + imageFolder + "humor.gif\" border=\"0\"/>");//Humor
            text = text.Replace("[:*]", "<img src=\"" + imageFolder + "kiss.gif\" border=\"0\"/>");//Kiss
            text = text.Replace("[:))]", "<img src=\"" + imageFolder + "laugh.gif\" border=\"0\"/>");//Laugh
            text = text.Replace("[:x]", "<img src=\"" + imageFolder + "love.gif\" border=\"0\"/>");//Love
            text = text.Replace("[;)]", "<img src=\"" + imageFolder + "mouth.gif\" border=\"0\"/>");//Mouth
            text = text.Replace("[=;]", "<img src=\"" + imageFolder + "no.gif\" border=\"0\"/>");//No
            text = text.Replace("[@};-]", "<img src=\"" + imageFolder + "nag.gif\" border=\"0\"/>");//Nag
            text = text.Replace("[[-o#]", "<img src=\"" + imageFolder + "ok.gif\" border=\"0\"/>");//OK
            text = text.Replace("[:-/]", "<img src=\"" + imageFolder + "question.gif\" border=\"0\"/>");//Question
            text = text.Replace("[:-$]", "<img src=\"" + imageFolder + "quiet.gif\" border=\"0\"/>");//Quiet
            text = text.Replace("[:(]", "<img src=\"" + imageFolder + "sad.gif\" border=\"0\"/>");//Sad
            text = text.Replace("[:@)]", "<img src=\"" + imageFolder + "shutup.gif\" border=\"0\"/>");//ShutUp
            text = text.Replace("[@};-]", "<img src=\"" + imageFolder + "shy.gif\" border=\"0\"/>");//Shy
            text = text.Replace("[=P~]", "<img src=\"" + imageFolder + "smallcry.gif\" border=\"0\"/>");//Smallcry
            text = text.Replace("[:)]", "<img src=\"" + imageFolder + "smile.gif\" border=\"0\"/>");//Smile
            text = text.Replace("[:0]", "<img src=\"" + imageFolder + "supprise.gif\" border=\"0\"/>");//Supprise
            text = text.Replace("[:p]", "<img src=\"" + imageFolder + "sweat.gif\" border=\"0\"/>");//Sweat
            text = text.Replace("[:)&-]", "<img src=\"" + imageFolder + "teeth.gif\" border=\"0\"/>");//Teeth
            text = text.Replace("[:-?]", "<img src=\"" + imageFolder + "upset.gif\" border=\"0\"/>");//Upset
            text = text.Replace("[8-|]", "<img src=\"" + imageFolder + "wink.gif\" border=\"0\"/>");//Wink
            text = text.Replace("[:-s]", "<img src=\"" + imageFolder + "worry.gif\" border=\"0\"/>");//Worry

            text = text.Replace("[3:-O]", "<img src=\"" + imageFolder + "fugy.gif\" border=\"0\"/>");//Fugy
            text = text.Replace("[#-o]", "<img src=\"" + imageFolder + "smoke.gif\" border=\"0\"/>");//Smoke
            text = text.Replace("[@-)]", "<img src=\"" + imageFolder + "et.gif\" border=\"0\"/>");//Et
            text = text.Replace("[(:^(]", "<img src=\"" + imageFolder + "pray.gif\" border=\"0\"/>");//Pray
            text = text.Replace("[(:I]", "<img src=\"" + imageFolder + "chin.gif\" border=\"0\"/>");//Chin
            text = text.Replace("[:-0]", "<img src=\"" + imageFolder + "bigsupprise.gif\" border=\"0\"/>");//BigSupprise
            text = text.Replace("[:-{]", "<img src=\"" + imageFolder + "rollhead.gif\" border=\"0\"/>");//RollHead
            text = text.Replace("[:-(*)]", "<img src=\"" + imageFolder + "alien.gif\" border=\"0\"/>");//Alien
            text = text.Replace("[:~)]", "<img src=\"" + imageFolder + "lol.gif\" border=\"0\"/>");//Lol
            text = text.Replace("[&:-)]", "<img src=\"" + imageFolder + "goggle.gif\" border=\"0\"/>");//Goggle
            text = text.Replace("[:-p]", "<img src=\"" + imageFolder + "tongue.gif\" border=\"0\"/>");//Tongue

            // Runs after the emoticons, so a tag inside a [URL] body is already img markup when
            // the link is built. '.' excludes line breaks, so the body stays on one line. '.*?' is
            // lazy, so each [URL] tag ends at its own [/URL].
            text = Regex.Replace(text, @"\[URL\](?<url>.*?)\[/URL\]", new MatchEvaluator(FormatUrlTag), RegexOptions.IgnoreCase);
            
            // Runs after the [URL] pass, so the <br> inserted here never lands inside a URL body.
            // A CRLF pair ends up as one <br> once the next line drops the '\r': 'a\r\nb' becomes
            // 'a\r<br>b' and then 'a<br>b'.
            text = text.Replace("\n", "<br>");
            // Removes every carriage return, including a lone '\r' with no '\n' after it, which
            // leaves no break at all in the output.
            text = text.Replace("\r", "");
            return text;
        }

        private static string FormatUrlTag(Match match)
        {
            // Decoding before encoding keeps entities already in the body from being encoded
            // twice. Trim makes the scheme check start at the first non-space character.
            string url = HttpUtility.HtmlDecode(match.Groups["url"].Value).Trim();
            // Encoded visible text. If the body holds emoticon img markup from the earlier pass,
            // that markup is shown as escaped text rather than as an image.
            string display = HttpUtility.HtmlEncode(url);
            // A scheme that is not allowed keeps the text visible but produces no link.
            if (!IsLinkableUrl(url))
            {
                return display;
            }
            // The href uses attribute encoding, so a quote inside the URL cannot end the
            // attribute; target="_blank" opens the link in a new window or tab.
            return "<a href=\"" + HttpUtility.HtmlAttributeEncode(url) + "\" target=\"_blank\">" + display + "</a>";
        }

        /// <summary>
        /// Decides by scheme, following the generic URI rule that a scheme ends at a ':' that comes
        /// before any '/', '?' or '#'.
        /// </summary>
        private static bool IsLinkableUrl(string url)
        {
            // Position of the first delimiter; only a ':' in this position marks a scheme.
            int end = url.IndexOfAny(new char[] { ':', '/', '?', '#' });
            if (end < 0 || url[end] != ':')
            {
                return true;
            }
            // The scheme is everything before the colon. For ':x' it is empty and matches none of
            // the allowed names.
            string scheme = url.Substring(0, end);
            return scheme.Equals("http", StringComparison.OrdinalIgnoreCase)
                || scheme.Equals("https", StringComparison.OrdinalIgnoreCase)
                || scheme.Equals("ftp", StringComparison.OrdinalIgnoreCase)
                || scheme.Equals("mailto", StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// 将文字中的表情标签和[URL]标签替换为HTML
        /// </summary>
        /// <param name="text">要分析的文本</param>
        /// <returns>深入分析后的文本</returns>
        public static string ProcessEngSpecialTags(string text)
        {
            // Relative folder that the browser resolves against the URL of the page showing the
            // text, so the same output points to different places from pages at different
            // directory depths.
            string imageFolder = "../../../Modules/Forums/Images/Smilies";
            if (!imageFolder.EndsWith("/"))
            {
                imageFolder = imageFolder + "/";
            }
            // Same tag table and order as ProcessSpecialTags. A tag added or changed in one method
            // has to be changed in the other for the two outputs to stay alike.
            text = text.Replace("[(|]", "<img src=\"" + imageFolder + "admire.gif\" border=\"0\"/>");//Vow
            text = text.Replace("[X-(]", "<img src=\"" + imageFolder + "angry.gif\" border=\"0\"/>");//Anger
            text = text.Replace("[=D&]", "<img src=\"" + imageFolder + "bad.gif\" border=\"0\"/>");//Bad
            text = text.Replace("[:&]", "<img src=\"" + imageFolder + "badsmile.gif\" border=\"0\"/>");//BadSmile
            text = text.Replace("[;;)]", "<img src=\"" + imageFolder + "blink.gif\" border=\"0\"/>");//OpenEye
            text = text.Replace("[B-)]", "<img src=\"" + imageFolder + "break.gif\" border=\"0\"/>");//Break
            text = text.Replace("[<):)]", "<img src=\"" + imageFolder + "Cool.gif\" border=\"0\"/>");//Cool
            text = text.Replace("[:^o]", "<img src=\"" + imageFolder + "Coop.gif\" border=\"0\"/>");//Coop
            text = text.Replace("[:((]", "<img src=\"" + imageFolder + "cry.gif\" border=\"0\"/>");//"Cry
            text = text.Replace("[I-)]", "<img src=\"" + imageFolder + "doze.gif\" border=\"0\"/>");//Doze
            text = text.Replace("[=;]", "<img src=\"" + imageFolder + "eye.gif\" border=\"0\"/>");//Eye
            text = text.Replace("[*-:)]", "<img src=\"" + imageFolder + "faint.gif\" border=\"0\"/>");//Faint
            text = text.Replace("[:-L]", "<img src=\"" + imageFolder + "gloomy.gif\" border=\"0\"/>");//Gloomy
            text = text.Replace("[**==]", "<img src=\"" + imageFolder + "good.gif\" border=\"0\"/>");//Good
            text = text.Replace("[:D]", "<img src=\"" + imageFolder + "happy.gif\" border=\"0\"/>");//Happy
            text = text.Replace("[%%-]", "<img src=\"" + imageFolder + "hello.gif\" border=\"0\"/>");//Hello
            text = text.Replace("[~o)]", "<img src=\"" + imageFolder + "humor.gif\" border=\"0\"/>");//Humor
            text = text.Replace("[:*]", "<img src=\"" + imageFolder + "kiss.gif\" border=\"0\"/>");//Kiss
            text = text.Replace("[:))]", "<img src=\"" + imageFolder + "laugh.gif\" border=\"0\"/>");//Laugh
            text = text.Replace("[:x]", "<img src=\"" + imageFolder + "love.gif\" border=\"0\"/>");//Love
            text = text.Replace("[;)]", "<img src=\"" + imageFolder + "mouth.gif\" border=\"0\"/>");//Mouth
            text = text.Replace("[=;]", "<img src=\"" + imageFolder + "no.gif\" border=\"0\"/>");//No
            text = text.Replace("[@};-]", "<img src=\"" + imageFolder + "nag.gif\" border=\"0\"/>");//Nag
            text = text.Replace("[[-o#]", "<img src=\"" + imageFolder + "ok.gif\" border=\"0\"/>");//OK
            text = text.Replace("[:-/]", "<img src=\"" + imageFolder + "question.gif\" border=\"0\"/>");//Question
            text = text.Replace("[:-$]", "<img src=\"" + imageFolder + "quiet.gif\" border=\"0\"/>");//Quiet
            text = text.Replace("[:(]", "<img src=\"" + imageFolder + "sad.gif\" border=\"0\"/>");//Sad
            text = text.Replace("[:@)]", "<img src=\"" + imageFolder + "shutup.gif\" border=\"0\"/>");//ShutUp
            text = text.Replace("[@};-]", "<img src=\"" + imageFolder + "shy.gif\" border=\"0\"/>");//Shy
            text = text.Replace("[=P~]", "<img src=\"" + imageFolder + "smallcry.gif\" border=\"0\"/>");//Smallcry
            text = text.Replace("[:)]", "<img src=\"" + imageFolder + "smile.gif\" border=\"0\"/>");//Smile
            text = text.Replace("[:0]", "<img src=\"" + imageFolder + "supprise.gif\" border=\"0\"/>");//Supprise
            text = text.Replace("[:p]", "<img src=\"" + imageFolder + "sweat.gif\" border=\"0\"/>");//Sweat
            text = text.Replace("[:)&-]", "<img src=\"" + imageFolder + "teeth.gif\" border=\"0\"/>");//Teeth
            text = text.Replace("[:-?]", "<img src=\"" + imageFolder + "upset.gif\" border=\"0\"/>");//Upset
            text = text.Replace("[8-|]", "<img src=\"" + imageFolder + "wink.gif\" border=\"0\"/>");//Wink
            text = text.Replace("[:-s]", "<img src=\"" + imageFolder + "worry.gif\" border=\"0\"/>");//Worry

            text = text.Replace("[3:-O]", "<img src=\"" + imageFolder + "fugy.gif\" border=\"0\"/>");//Fugy
            text = text.Replace("[#-o]", "<img src=\"" + imageFolder + "smoke.gif\" border=\"0\"/>");//Smoke
            text = text.Replace("[@-)]", "<img src=\"" + imageFolder + "et.gif\" border=\"0\"/>");//Et
            text = text.Replace("[(:^(]", "<img src=\"" + imageFolder + "pray.gif\" border=\"0\"/>");//Pray
            text = text.Replace("[(:I]", "<img src=\"" + imageFolder + "chin.gif\" border=\"0\"/>");//Chin
            text = text.Replace("[:-0]", "<img src=\"" + imageFolder + "bigsupprise.gif\" border=\"0\"/>");//BigSupprise
            text = text.Replace("[:-{]", "<img src=\"" + imageFolder + "rollhead.gif\" border=\"0\"/>");//RollHead
            text = text.Replace("[:-(*)]", "<img src=\"" + imageFolder + "alien.gif\" border=\"0\"/>");//Alien
            text = text.Replace("[:~)]", "<img src=\"" + imageFolder + "lol.gif\" border=\"0\"/>");//Lol
            text = text.Replace("[&:-)]", "<img src=\"" + imageFolder + "goggle.gif\" border=\"0\"/>");//Goggle
            text = text.Replace("[:-p]", "<img src=\"" + imageFolder + "tongue.gif\" border=\"0\"/>");//Tongue

            // Same [URL] pass as in ProcessSpecialTags, with the same FormatUrlTag and
            // IsLinkableUrl checks.
            text = Regex.Replace(text, @"\[URL\](?<url>.*?)\[/URL\]", new MatchEvaluator(FormatUrlTag), RegexOptions.IgnoreCase);
            
            // Same line-break handling: each '\n' becomes <br>, then every '\r' is dropped.
            text = text.Replace("\n", "<br>");
            text = text.Replace("\r", "");
            return text;
        }
    }
}
