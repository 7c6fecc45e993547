using System.Collections.Generic;

namespace SceneGacha
{
    /// <summary>
    /// A gacha stand (one tab of the menu) with its draws. isSelect marks the stand the menu shows.
    /// </summary>
    public class GachaStand
    {
        public int gachaStandId;
        public string gachaStandName;
        public string gachaStandDescription;
        public string recommend;
        /// <summary>Poster names, comma separated.</summary>
        public string bannerImage;
        public bool isSelect;
        public List<Gacha> gachas;
    }
}
