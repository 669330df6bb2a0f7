/*
 * Holds small helpers: one formats seconds as clock text, one tweens a CanvasGroup's alpha, and
 * one puts coloured values into numbered slots.
 */
using DG.Tweening;
using UnityEngine;

namespace common
{
    public static class NumberUtil
    {
        /// <summary>
        /// Seconds as "mm:ss" for 2 fields, "hh:mm:ss" for 3.
        /// </summary>
        public static string numberToTime(float time, int count)
        {
            int seconds = (int)time;
            // For example, 3725.9 s truncates to 3725. With 2 fields the minutes don't wrap,
            // giving "62:05"; with 3 the result is "01:02:05". Any count other than 3 gives 2
            // fields.
            string result = (count == 3 ? seconds / 60 % 60 : seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
            if (count == 3)
                result = (seconds / 3600).ToString("00") + ":" + result;
            return result;
        }
    }

    public static class ColorUtil
    {
        public static Tweener doFade(CanvasGroup cg, float alpha, float duration)
        {
            return DOTween.To(() => cg.alpha, x => cg.alpha = x, alpha, duration);
        }
    }

    public static class TextUtil
    {
        /// <summary>
        /// Puts each value, coloured, in place of {0}, {1}, ...
        /// </summary>
        public static string toRichText(string text, string[] values)
        {
            // For example, "Win {0}" with "50" becomes "Win <color=#ffd200>50</color>". A slot
            // with no matching value stays as it is.
            for (int i = 0; i < values.Length; i++)
                text = text.Replace("{" + i + "}", "<color=#ffd200>" + values[i] + "</color>");
            return text;
        }
    }
}
