using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace SollavoTitle {
	/// <summary>
	/// The title's banner: shows the first banner of the server's list; a tap opens its page.
	/// </summary>
	public class TitleBanner : MonoBehaviour {
		public class BannerInfo {
			public string image;
			public string url;
		}

		public class BannerList : JsonData {
			public int code;
			public List<BannerInfo> banner_list;
		}

		/// <summary>The banner object.</summary>
		private GameObject _ObjectBanner;
		/// <summary>The page of the banner shown.</summary>
		private string _Url;

		/// <summary>Makes "Banner" under parent the banner and returns it.</summary>
		public GameObject Init(Transform parent) {
			this._ObjectBanner = parent.FindChild("Banner").gameObject;
			main.SetButtonMessage(this._ObjectBanner, "OnBannerClick", base.gameObject);
			return this._ObjectBanner;
		}

		/// <summary>Reads the banner list and shows the first banner's image.</summary>
		public IEnumerator GetBannerInfo() {
			BannerList res = null;
			WebUtil.Request("info/banner");
			while (WebUtil.WaitCheck(false)) yield return 0;
			int code = WebUtil.ResponseData(delegate(string json) {
				res = JsonUtil.ToObject<BannerList>(json);
				return res.code;
			});
			if(code != 0 || res.banner_list.Count == 0) yield break;
			BannerInfo banner = res.banner_list[0];
			WWW www = new WWW(WebFunc.GetImageUrl(banner.image));
			yield return www;
			this._ObjectBanner.GetComponent<UITexture>().mainTexture = www.texture;
			this._Url = banner.url;
		}

		/// <summary>A tap on the banner.</summary>
		private void OnBannerClick() {
			if(this._Url != null) {
				Application.OpenURL(this._Url);
			}
		}
	}
}
