namespace Velnotia
{
    public static class StringUtil
    {
        /// <summary>
        /// Minutes, seconds and hundredths. For example, 83.456 gives "01:23.45".
        /// </summary>
        public static string formatTime(float seconds)
        {
            int hundredths = (int)(seconds * 100);
            return string.Format("{0:00}:{1:00}.{2:00}", hundredths / 6000, hundredths / 100 % 60, hundredths % 100);
        }
    }
}
