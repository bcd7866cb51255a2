namespace P7DataCenter.CustomClasses
{
    /// <summary>
    /// Availability of one colleague: Status is "busy" or "available", StatusText the line shown.
    /// </summary>
    public class TeamStatusVM
    {
        public string Practitioner { get; set; }
        public string Status { get; set; }
        public string StatusText { get; set; }
    }
}
