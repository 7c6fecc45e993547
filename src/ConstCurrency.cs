/// <summary>
/// Currency ids of the master data, and currency types.
/// </summary>
public static class ConstCurrency
{
    public enum CurrencyType
    {
        MARATHON_EMS = 8,
    }

    public static class Info
    {
        public static class Gem { public const int MstId = 1; }
        public static class FriendPoint { public const int MstId = 3; }
        public static class Point { public const int MstId = 4; }
        public static class PointValuable { public const int MstId = 5; }
        public static class TicketValuableRare { public const int MstId = 6; }
    }
}
