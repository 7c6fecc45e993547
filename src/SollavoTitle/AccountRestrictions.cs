using UnityEngine;

namespace SollavoTitle {
	/// <summary>
	/// The account restriction panel: made from the prefab "Prefab/Title/Panel(AccountRestrictions)" under
	/// "UI Root (2D)/Anchor", it shows the child of the restriction level (Level1, Level2, BAN) and the user id.
	/// </summary>
	public class AccountRestrictions : MonoBehaviour {
		private readonly string SUPPORT_URL = "http://www.title-info.example/support.html";

		/// <summary>True once the panel is shown.</summary>
		public bool LoadFlag;

		/// <summary>The panel.</summary>
		private GameObject _ObjectPanel;

		/// <summary>Shows the panel for the level.</summary>
		public void AccountRestrictionsStart(UserData.AccountLevel level) {
			this.LoadFlag = false;
			GameObject objAnchor = Util.Find("UI Root (2D)", "Anchor");
			this._ObjectPanel = Util.ResourceInstantiate<GameObject>("Prefab/Title/Panel(AccountRestrictions)");
			this._ObjectPanel.name = "Panel(AccountRestrictions)";
			this._ObjectPanel.transform.parent = objAnchor.transform;
			Util.Find(this._ObjectPanel, level.ToString()).SetActive(true);
			main.SetLabelText("UserId", "ID: " + UserData.userData.info.user_id, this._ObjectPanel);
			this.LoadFlag = true;
		}

		/// <summary>The lift button sends message to this object.</summary>
		public void setButtonMessage(string message) {
			main.SetButtonMessage(Util.Find(this._ObjectPanel, "Button_Lift"), message, base.gameObject);
		}

		/// <summary>The URL button sends message to this object.</summary>
		public void setUrlMessage(string message) {
			main.SetButtonMessage(Util.Find(this._ObjectPanel, "Button_Url"), message, base.gameObject);
		}

		/// <summary>A tap on the URL button: opens the support page.</summary>
		private void OnUrlButtonClick() {
			Application.OpenURL(this.SUPPORT_URL);
		}
	}
}
