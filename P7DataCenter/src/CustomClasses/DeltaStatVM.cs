namespace P7DataCenter.CustomClasses
{
    /// <summary>
    /// Today's and yesterday's count of something; Delta is their difference.
    /// </summary>
    public class DeltaStatVM
    {
        public int TodaysCount { get; set; }
        public int YesterdaysCount { get; set; }

        public int Delta
        {
            get { return TodaysCount - YesterdaysCount; }
        }
    }
}
