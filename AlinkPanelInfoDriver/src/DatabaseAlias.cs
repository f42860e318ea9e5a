namespace AlinkPanelInfoDriver
{
    /// <summary>
    /// The A-Link database a statement runs against.
    /// </summary>
    public enum DatabaseAlias
    {
        ClientDatabase,
        SystemDatabase
    }
}
