namespace MeldeFen
{
    /// <summary>
    /// A row of the limited list: the same fields as a row of the daily list.
    /// </summary>
    public class BlackMarketeWorldItemInfo : BlackMarketPresonItemInfo
    {
    }
}
