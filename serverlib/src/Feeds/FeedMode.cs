namespace serverlib.Feeds {
    /// <summary>
    /// This enumeration relates to the switch statement in /feeder.php
    /// </summary>
    public enum FeedMode {
        /// <summary>
        /// Values start at 1 and each block keeps the order K, P, S, G, so the numbers must stay in
        /// step with the matching cases in the feeder.
        /// </summary>
        Heartbeat_K = 1,
        Heartbeat_P,
        Heartbeat_S,
        Heartbeat_G,

        StatusChange_K,
        StatusChange_P,
        StatusChange_S,
        StatusChange_G,

        StatsSession_K,
        StatsSession_P,
        StatsSession_S,
        StatsSession_G
    } // enum FeedMode
} // namespace serverlib.Feeds
