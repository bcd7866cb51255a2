namespace P7DataCenter.CustomClasses
{
    /// <summary>
    /// Value/display pair for combo boxes; Tag carries an extra value (post code, duration).
    /// </summary>
    public class CustomItem
    {
        public CustomItem()
        {
        }

        public CustomItem(string value, string display)
        {
            this.Value = value;
            this.Display = display;
        }

        public string Value { get; set; }
        public string Display { get; set; }
        public string Tag { get; set; }

        /// <summary>
        /// Combos bound without DisplayMemberPath show this text.
        /// </summary>
        public override string ToString()
        {
            return Display;
        }
    }
}
