using System.Collections.Generic;

namespace SceneGachaMenu
{
    /// <summary>
    /// The server's answer with the user's gacha stands and their draws.
    /// </summary>
    public class UserGachaResponse : LitJson.JsonData
    {
        public int code;
        public List<SceneGacha.GachaStand> gachaStands;

        public class Gacha
        {
            /// <summary>
            /// How a draw is paid: CURRENCY by the currency of its paymentValue, CHALLENGE as a challenge.
            /// </summary>
            public enum PaymentType
            {
                CURRENCY = 2,
                CHALLENGE = 4,
            }
        }
    }
}
