// Page ids of the pages table, as the hosting pages pass them to VerifyPermission.
public static class Permissions
{
    /// <summary>
    /// Each value must equal an id in the pages table, because VerifyPermission matches b.id
    /// against it.
    /// </summary>
    public const int TransactionsOpening = 4;
    public const int Units = 11;
    public const int Users = 22;
}

public static class PagesNames
{
    public const int setup_page = 1;
}
