/*
 * Mirrors Unity log messages into a scrolling UI Text. Each message is appended as a colored line,
 * older lines are trimmed to keep at most maxLines, and the view is scrolled to the bottom.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HeathenEngineering.UIX
{
    public class Console : MonoBehaviour
    {
        [Tooltip("The text object log messages will be written to")]
        public Text text;
        [Tooltip("The parent scroll rect of the text field")]
        public ScrollRect scrollRect;
        [Tooltip("The text object log messages will be written to")]
        public int maxLines = 200;

        /// <summary>
        /// Subscribing here and unsubscribing in OnDisable keeps the log callback from reaching a
        /// disabled or destroyed component.
        /// </summary>
        private void OnEnable()
        {
            Application.logMessageReceived += HandleLog;
        }

        private void OnDisable()
        {
            Application.logMessageReceived -= HandleLog;
        }

        void HandleLog(string logString, string stackTrace, LogType type)
        {
            Color lineColor;

            // Errors and exceptions show red, warnings yellow, and every other type (such as Log
            // or Assert) white.
            switch (type)
            {
                case LogType.Error:
                case LogType.Exception:
                    lineColor = Color.red;
                    break;
                case LogType.Warning:
                    lineColor = Color.yellow;
                    break;
                default:
                    lineColor = Color.white;
                    break;
            }

            text.text += "\n<color=#" + ColorUtility.ToHtmlStringRGB(lineColor) + ">" + logString + "</color>";
            // Forces a layout pass so cachedTextGenerator reports line data for the text that now
            // includes the new line.
            Canvas.ForceUpdateCanvases();
            if (text.cachedTextGenerator.lineCount > maxLines)
            {
                // The line at index lineCount - maxLines starts the kept tail; with 205 lines and
                // maxLines 200, index 5 is cut from, leaving 200 lines.
                var lineInfo = text.cachedTextGenerator.lines[text.cachedTextGenerator.lineCount - maxLines];
                text.text = text.text.Substring(lineInfo.startCharIdx);
            }
            Canvas.ForceUpdateCanvases();
            // Zero is the bottom of a vertical scroll rect, so the newest line stays in view.
            scrollRect.verticalNormalizedPosition = 0f;
        }
    }
}
