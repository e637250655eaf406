namespace GaltaRio.TexasHoldem.UI
{
    /// <summary>
    /// Poker Game - Number of seats at a table
    /// </summary>
    public enum TableSlots
    {
        /// <summary>
        /// Each underlying value equals the seat count, so a cast to int gives the number of seats.
        /// </summary>
        Table9 = 9,
        Table7 = 7,
        Table5 = 5,
    }
}
