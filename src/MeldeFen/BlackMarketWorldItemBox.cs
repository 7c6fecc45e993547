namespace MeldeFen
{
    /// <summary>
    /// A row of the limited list; it shows and opens the buy dialog as a row of the daily list does.
    /// </summary>
    public class BlackMarketWorldItemBox : BlackMarketePresonItemBox
    {
    }
}
