// Replacement for the framework's word counting extension (WelmeLio.Core.Text.Extensions); called members only.
namespace WelmeLio.Core.Text.Extensions
{
    public static class WordExtensions
    {
        /// <summary>The number of runs of non-white-space characters; 0 for null or empty text.</summary>
        public static int WordCount(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return 0;
            }
            int count = 0;
            bool inWord = false;
            foreach (char c in text)
            {
                if (char.IsWhiteSpace(c))
                {
                    inWord = false;
                }
                else if (!inWord)
                {
                    inWord = true;
                    count++;
                }
            }
            return count;
        }
    }
}
