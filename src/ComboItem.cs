namespace DrareLio
{
    /// <summary>
    /// Entry for a list control: the control shows ToString, and GetValue gives the value behind
    /// the chosen text.
    /// </summary>
    class ComboItem
    {
        private string text;
        private string value;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="txt"></param>
        /// <param name="val"></param>
        public ComboItem(string txt, string val)
        {
            text = txt;
            value = val;
        }

        /// <summary>
        /// テキストを取得
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // List controls call ToString for the display text, so this must return the label, not
            // the value.
            return text;
        }

        /// <summary>
        /// 値を取得
        /// </summary>
        /// <returns></returns>
        public string GetValue()
        {
            return value;
        }
    }
}
