using System.Collections.Generic;

namespace SceneGacha
{
    /// <summary>
    /// One draw of a stand: its rounds, its price and stock; a challenge draw also its status, its end time and the
    /// cards it holds.
    /// </summary>
    public class Gacha
    {
        public const int PAYMENT_TYPE_CHALLENGE = (int)SceneGachaMenu.UserGachaResponse.Gacha.PaymentType.CHALLENGE;
        public const int GACHA_MAX_ROUND_SINGLE = 1;

        /// <summary>
        /// A challenge is started (its cards drawn and held), then its held cards are bought, then it is over.
        /// </summary>
        public enum GachaChallengeStatus
        {
            CHALLENGE_START = 0,
            CHALLENGE_END_IN = 1,
            RESTART = 2,
        }

        public int gachaId;
        public int gachaStandId;
        public int gachaRoundMin;
        public int gachaRoundMax;
        public int gachaRound;
        public int paymentType;
        public long paymentValue;
        public int paymentAmount;
        public int stock;
        public string buyButtonMessage;
        public int gachaChallengeStatus;
        public string gachaChallengeEnd;
        public List<GachaCard> challenge;
    }
}
