namespace BridaTec
{
    /// <summary>
    /// Defines the enumerated types for items elements
    /// </summary>
    public enum ItemElement
    {
        /// <summary>
        /// Only None is numbered; the rest follow by position, so inserting a member shifts every
        /// later value.
        /// </summary>
        None = 0,
        Call,
        Color,
        Contact,
        DateTime,
        Dimmer,
        Group,
        Location,
        Number,
        Rollershutter,
        String,
        Switch,
        Comment,
        Space
    }
}
