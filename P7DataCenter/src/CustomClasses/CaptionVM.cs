namespace P7DataCenter.CustomClasses
{
    using System;

    /// <summary>
    /// One caption row resolved for one language: Display is the Capt_ column of that language.
    /// </summary>
    public class CaptionVM
    {
        public string Family { get; set; }
        public string Code { get; set; }
        public Nullable<short> Order { get; set; }
        public string Display { get; set; }
    }
}
