namespace TVAMS.BusinessServices.BusinessRuleServices
{
    /// <summary>
    /// The position of a spot in its CUT: PosA is the normal position, the other letters are
    /// priority positions (Spot.Position holds the letter).
    /// </summary>
    public enum SpotPos
    {
        None,
        PosA,
        PosB,
        PosC,
        PosD,
        PosE
    }

    /// <summary>The status of a booking schedule (BookScheduler.Status).</summary>
    public enum ScheduleStatus
    {
        All
    }
}
