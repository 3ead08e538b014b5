namespace TalnoNo
{
    /// <summary>
    ///     Represents one word. Contains its individual text, and properties.
    /// </summary>
    public class Word
    {
        private string text;
        private Wordtype wordType;

        public string Text
        {
            get { return text; }
        }

        /// <summary>
        /// Differs from the field wordType only by case.
        /// </summary>
        public Wordtype wordtype
        {
            get { return wordType; }
        }

        /// <summary>
        /// Stores both arguments as given; nothing here checks for a null text, and neither value
        /// can change after construction.
        /// </summary>
        public Word(string txt, Wordtype type)
        {
            text = txt;
            wordType = type;
        }
    }
}
