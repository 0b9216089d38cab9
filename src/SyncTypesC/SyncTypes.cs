namespace SyncTypesC
{
    #region Sync Types

    // ReSharper disable once InconsistentNaming
    public enum SyncTypes { Normal, Slow, DayTime, Manual }

    #endregion
}
