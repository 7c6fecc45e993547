/*
 * Shows the selected gacha stand's posters as a paged banner strip that advances on its own.
 * Initialize picks the stand and clears old banners. It then downloads the posters named in
 * bannerImage, or reuses textures already cached per stand id. CoSetPosters waits until every
 * poster has an entry, clones one banner per texture and enables Update's auto-scroll. The static
 * Instance is the last GachaPoster to run Start, and ClearPosters empties the cache so later calls
 * download again.
 */
using SceneGacha;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Sollavo.Game.Gacha
{
    class GachaPoster : MonoBehaviour
    {
        /// <summary>
        /// Seconds without a touch before the banner strip moves to the next page.
        /// </summary>
        private float ScrollTime = 3.0f;
        /// <summary>
        /// Textures per stand id, in listed order; a failed download is stored as null so the count
        /// still matches the name list.
        /// </summary>
        private Dictionary<int, List<Texture2D>> _Posters = null;
        private static GameObject _GameObj = null;
        private static GachaPoster _Instance = null;

        private ScrollPage _ScrollPage = null;
        private float _TimeCount = 0;
        private bool _IsInitialized = false;

        /// <summary>
        /// The stand currently wanted; a CoSetPosters for any other stand exits without building.
        /// </summary>
        private int _SelectGachaStandId = 0;
        public static GameObject GameObj { get { return _GameObj; } }
        public static GachaPoster Instance { get { return _Instance; } }

        void Awake()
        {
        }

        // Start is called before the first frame update
        void Start()
        {
            _Instance = this;
            _GameObj = this.gameObject;
            _ScrollPage = this.transform.FindChild("offset").GetComponent<ScrollPage>();
            _TimeCount = 0;
            _IsInitialized = false;
        }

        private void OnEnable()
        {
        }

        private void OnDisable()
        {
        }

        // Update is called once per frame
        void Update()
        {
            // Auto-scroll starts only after CoSetPosters has finished building the banners.
            if (!_IsInitialized)
            {
                return;
            }

            // Touching the strip restarts the count. Otherwise, at 60 frames a second, the page
            // advances after about 180 frames and counting starts over.
            if (_ScrollPage.swipe.isTouch)
            {
                _TimeCount = 0;
            }
            else
            {
                _TimeCount += Time.deltaTime;

                if (_TimeCount >= ScrollTime)
                {
                    _ScrollPage.SetNextPosNoSE();
                    _TimeCount = 0;
                }
            }
        }

        public void ClearPosters()
        {
            _Posters = null;
        }

        public void Initialize(List<GachaStand> gachaStands)
        {
            if (_Posters == null)
            {
                _Posters = new Dictionary<int, List<Texture2D>>();
            }

            // A repeat call stops auto-scroll and moves the strip back to the first page before
            // rebuilding.
            if (_IsInitialized)
            {
                _IsInitialized = false;
                _TimeCount = 0;

                if (_ScrollPage != null)
                {
                    _ScrollPage.SetNewPos(0, false);
                }
            }

            DestroyPosters();
            // Needs a stand with isSelect set; the first one found is used.
            GachaStand gachaStand = SelectGachaStand(gachaStands);
            _SelectGachaStandId = gachaStand.gachaStandId;
            string[] posterNames =  SelectGachaPosterNames(gachaStand);
            // Only a stand seen for the first time is downloaded; later calls reuse its cached
            // list without a new request.
            if (!_Posters.ContainsKey(gachaStand.gachaStandId))
            {
                _Posters.Add(gachaStand.gachaStandId, new List<Texture2D>());
                DownloadPosters(gachaStand);
            }
            else
            {
                WebUtil.StartCorutine(CoSetPosters(gachaStand));
            }
        }

        private GachaStand SelectGachaStand(List<GachaStand> gachaStands)
        {
            GachaStand selectedGachaStand = null;
            foreach (GachaStand gachaStand in gachaStands)
            {
                if (!gachaStand.isSelect)
                {
                    continue;
                }
                selectedGachaStand = gachaStand;
                break;
            }

            return selectedGachaStand;
        }

        /// <summary>
        /// Splits the comma-separated bannerImage, e.g. "a,b" gives two posters, fetched as
        /// /Poster/a.png and /Poster/b.png.
        /// </summary>
        private string[] SelectGachaPosterNames(GachaStand gachaStand)
        {
            return gachaStand.bannerImage.Split(',');
        }

        /// <summary>
        /// Destroys every banner clone under offset, keeping only the child named base that
        /// SetPoster copies.
        /// </summary>
        private void DestroyPosters()
        {
            Transform offset = this.transform.FindChild("offset");
            foreach (GameObject child in Util.GetAllChild(offset.gameObject))
            {
                if (child.name != "base")
                {
                    Destroy(child);
                }
            }
        }

        /// <summary>
        /// Starts one download per name, passing its position as the index, then one CoSetPosters
        /// that waits for them all.
        /// </summary>
        private void DownloadPosters(GachaStand gachaStand)
        {
            string[] posterNames = SelectGachaPosterNames(gachaStand);
            int index = 0;
            foreach (string posterName in posterNames)
            {
                WebUtil.StartCorutine(CoDownloadPoster(gachaStand.gachaStandId, posterName, index++));
            }
            WebUtil.StartCorutine(CoSetPosters(gachaStand));
        }

        private IEnumerator CoDownloadPoster(int gachaStandId, string posterName, int index)
        {
            WWW www = NGUITools.OpenURL(WebFunc.GetImageUrl("/Poster/" + posterName + ".png"));

            // Each poster is also kept waiting until those listed before it are added, so the
            // banners keep the listed order.
            while (!www.isDone || (_Posters != null && _Posters[gachaStandId].Count < index))
            {
                yield return 0;
            }

            // A failed download adds no texture, so the count still matches and CoSetPosters
            // shows that banner blank.
            if (www.error != null)
            {
                DebugTool.Log("GachaBanner is bad url");
                if (_Posters != null)
                {
                    _Posters[gachaStandId].Add(null);
                }
                yield break;
            }
            if (_Posters != null)
            {
                _Posters[gachaStandId].Add(www.texture);
            }
            yield break;
        }

        /// <summary>
        /// Reports a stand as still loading until its list holds one entry per name, e.g. 3 names
        /// with 2 entries is still loading; a cleared cache also counts as loading.
        /// </summary>
        private bool IsDownloading(GachaStand gachaStand)
        {
            int posterCount = SelectGachaPosterNames(gachaStand).Length;
            if (_Posters == null)
            {
                return true;
            }
            return _Posters[gachaStand.gachaStandId].Count != posterCount;
        }

        /// <summary>
        /// Clones the base template beside itself as banner:0001 and so on, showing the given
        /// texture, which is null for a failed download.
        /// </summary>
        private void SetPoster(int bannerNumber, Texture2D texture)
        {
            GameObject baseObject = Util.Find(this.gameObject, "offset/base");

            GameObject copyObject = Instantiate(baseObject);
            copyObject.name = string.Format("banner:{0:D4}", bannerNumber);

            copyObject.transform.parent = baseObject.transform.parent;

            copyObject.transform.localPosition = baseObject.transform.localPosition;
            copyObject.transform.localScale = baseObject.transform.localScale;
            copyObject.transform.localRotation = baseObject.transform.localRotation;

            UITexture uiTexture = copyObject.transform.FindChild("SpriteCampaignBanner").GetComponent<UITexture>();
            uiTexture.mainTexture = texture;

            copyObject.AddComponent<SwipeContents>();

            copyObject.SetActive(true);
        }

        /// <summary>
        /// Hides the strip while waiting so half-built banners are not seen. It skips building if
        /// another stand has been selected in the meantime.
        /// </summary>
        private IEnumerator CoSetPosters(GachaStand gachaStand)
        {
            gameObject.SetActive(false);

            while (IsDownloading(gachaStand))
            {
                yield return 0;
            }

            if (_SelectGachaStandId != gachaStand.gachaStandId)
            {
                yield break;
            }
            // Cleared again here because banners from an earlier pass may have been built since
            // Initialize ran.
            DestroyPosters();

            int i = 1;
            foreach (Texture2D texture in _Posters[gachaStand.gachaStandId])
            {
                SetPoster(i++, texture);
            }

            Transform offset = this.transform.FindChild("offset");
            ScrollPage scrollPage = offset.GetComponent<ScrollPage>();

            // The page count comes from the cached list, including the blank entries left by
            // failed downloads.
            scrollPage.SetBannerNum(_Posters[gachaStand.gachaStandId].Count);
            AudioToolkitRequest.PlaySE("se_menu_slide_l");

            gameObject.SetActive(true);
            WebUtil.SetWaitPanel(false);

            // Grid reposition and auto-scroll wait until the object's animation has finished
            // playing.
            while (animation.isPlaying)
            {
                yield return 0;
            }

            offset.GetComponent<UIGrid>().repositionNow = true;
            _IsInitialized = true;
        }
    }
}
