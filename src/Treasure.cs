/*
 * Drives one daily treasure chest button. init must run first: it draws the chest from
 * dailyTreasure, turns on the light effect when DailyTaskManage.activePoint reaches
 * require_active_point, routes clicks to onButton and caches the message2 panel. Clicking an
 * unclaimed chest with enough points starts LoadTreasure, which waits for the DailyTreasure web
 * call and lets GetTreasureResult parse the reply; clicking an unclaimed chest below the required
 * points instead previews its reward_list in message2. Both paths fill up to five goods slots
 * through initAward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sollavo.Lib.Web.Api;

public class Treasure : DailyTaskManage
{
	/// <summary>
	/// Reply shape JsonUtil fills from the claim response; each Goods list holds ids and amounts of
	/// one reward type.
	/// </summary>
	public class TreasureResult:LitJson.JsonData
	{
		public System.DateTime datetime;
		public string result;
		public int code;
		public string client_version;
		public string resource_version;
		public List<Goods> cardList;
		public List<Goods> currencyList;
		public List<Goods> pieceList;
	}
	public class Goods
	{
		public long id;
		public int amount;
	}
	
	public DailyTaskManage.DailyTreasure dailyTreasure;
	public GameObject message2;
			
	// Use this for initialization
	void Start ()
	{	
			
	}
	
	// Update is called once per frame
	void Update ()
	{

	}
	

	public void init()
	{
		// The title is the required points followed by a localized suffix.
		transform.Find("messageTitle").GetComponent<UILabel>().text = dailyTreasure.require_active_point + MasterMessage.GetMessage(MasterMessage.Situation.ChineseVer,"grade");
		transform.Find("Background").GetComponent<UISlicedSprite>().spriteName = dailyTreasure.image;

		transform.Find("Background2").GetComponent<UISlicedSprite>().spriteName = dailyTreasure.image+"_2";
		
		// is_receive 0 is the only state that can still be claimed; any other value shows the
		// opened Background2.
		if(dailyTreasure.is_receive == 0){

			transform.Find("Background").gameObject.SetActive(true);
			transform.Find("Background2").gameObject.SetActive(false);

			if(DailyTaskManage.activePoint >= dailyTreasure.require_active_point){
				transform.Find("Light-effect").gameObject.SetActive(true);
			}
			else{
				transform.Find("Light-effect").gameObject.SetActive(false);
			}
		}
		else{
			
			transform.Find("Background2").gameObject.SetActive(true);
			transform.Find("Background").gameObject.SetActive(false);
			transform.Find("Light-effect").gameObject.SetActive(false);
		}
		UIButtonMessage btn = gameObject.GetComponent<UIButtonMessage>();
		btn.target = gameObject;
		btn.functionName = "onButton";
		// message2 is read by onButton, GetTreasureResult and ShowTreasure, so they depend on init
		// having run.
		message2 = main.objectPanelDailyMission.transform.Find("message").gameObject;
	}
	
	public void onButton()
	{
		// Three outcomes: enough points starts the claim and returns, an already received chest
		// does nothing, and too few points falls through to the reward preview.
		if(dailyTreasure.is_receive == 0 ){
			if(DailyTaskManage.activePoint >= dailyTreasure.require_active_point){
				StartCoroutine(LoadTreasure());
				return;
			}
		}
		else{
			return;
		}

		// Only the first five rewards fit and unused slots are hidden. Example: three rewards fill
		// goods1 to goods3 and hide goods4 and goods5.
		for(int i=0;i<5;i++)
		{
			if(i<dailyTreasure.reward_list.Count){
		
				initAward(message2.transform.Find("goods"+(i+1)).gameObject,dailyTreasure.reward_list[i]);
		
			}
			else{
				message2.transform.Find("goods"+(i+1)).gameObject.SetActive(false);
			}
		
		}
	
		message2.transform.Find("Label").GetComponent<UILabel>().text = dailyTreasure.treasure_description;
		message2.transform.Find("Label2").GetComponent<UILabel>().text = MasterMessage.GetMessage(MasterMessage.Situation.ChineseVer,"rewarded2");
		message2.gameObject.SetActive(true);
		StartCoroutine(main.mainObj.startStateConstant((int)StateConstant.CLICK_SHOW_TREASURE_REWARD));
		WebUtil.SetWaitPanel(false);
		
	}
	public IEnumerator LoadTreasure()
	{
		int code = 0;
		WebUtil.SetWaitPanel(true);
		WebFunc.DailyTreasure(dailyTreasure.treasure_id);
		// Yields one frame at a time until WebUtil reports the request finished.
		while (WebUtil.WaitCheck(true))
		{
			yield return 0;
		}
		// ResponseData hands the body to GetTreasureResult and returns its code. A positive code
		// shows the error dialog.
		code = WebUtil.ResponseData(GetTreasureResult);
		if (code > 0)
		{
			WebUtil.SetWaitPanel(false);
			main.SetErrorDialog(WebFunc.GetError(code));
			yield break;
		}
		WebUtil.SetWaitPanel(false);
	}
	

	
	private int GetTreasureResult(string json)
	{
		Treasure.TreasureResult res = JsonUtil.ToObject<Treasure.TreasureResult>(json);
		// Code 0 is success; any other code leaves the UI untouched and goes back to LoadTreasure.
		if (res.code == 0)
		{
			// Each ShowTreasure call rewrites goods1 to goods5, so when several lists are
			// non-empty only the last one drawn stays visible: pieces over currency over cards.
			if(res.cardList.Count > 0){
			
				ShowTreasure(1,res.cardList);
			}
			if(res.currencyList.Count > 0){
			
				ShowTreasure(2,res.currencyList);
			}
			if(res.pieceList.Count > 0){
			
				ShowTreasure(3,res.pieceList);
			}
			message2.transform.Find("Label").GetComponent<UILabel>().text = string.Empty;
			message2.gameObject.SetActive(true);			
			transform.Find("Background2").gameObject.SetActive(true);
			transform.Find("Background").gameObject.SetActive(false);
			transform.Find("Light-effect").gameObject.SetActive(false);
			UIButtonMessage btn = gameObject.GetComponent<UIButtonMessage>();
			btn.target = gameObject;
			// An empty functionName keeps further clicks from reaching onButton once the chest is
			// opened.
			btn.functionName = string.Empty;
		}
		return res.code;
	}
	
	public void ShowMessage()
	{
		message2.transform.Find("message").gameObject.SetActive(true);
	}
	
	public void initAward(GameObject parent,DailyTaskManage.reward reward)
	{

		// Type 2 is currency, type 1 is a card and type 3 is a piece.
		if(reward.reward_type == 2){
			
			parent.transform.Find("CardFace").gameObject.SetActive(false);
			parent.transform.Find("iconZn").gameObject.SetActive(true);
			parent.transform.Find("FragmentImage").gameObject.SetActive(false);
			// The sprite name is iconZn0 plus the currency_type of the master row at reward_id;
			// currency_type 3 gives iconZn03.
			parent.transform.Find("iconZn").GetComponent<UISprite>().spriteName = "iconZn0"+MasterDB.table_currency[(int)reward.reward_id].currency_type;
			parent.transform.Find("iconZn").GetComponent<UISprite>().MakePixelPerfect();
			parent.transform.Find("Label3").GetComponent<UILabel>().text = "x"+reward.reward_amount;
		}
		else{

			
			parent.transform.Find("iconZn").gameObject.SetActive(false);
			parent.transform.Find("CardFace").gameObject.SetActive(true);
			
		
			if(reward.reward_type == 1){
				
				MasterDB.RewardCard rewardCard = MasterDB.GetRewardCardById(reward.reward_id);
				
				// The reward card master row supplies the card id, level and rank for the face
				// drawn below.
				CardInfo cardInfo = MasterDBUtil.MakeCardInfo(rewardCard.card_id,rewardCard.card_level,rewardCard.rank,false,false);

				GameObject cardFace = parent.transform.Find("CardFace").gameObject;
				main.SetCardFace(cardFace,cardInfo,true);
				parent.transform.Find("FragmentImage").gameObject.SetActive(false);
				parent.transform.Find("Label3").GetComponent<UILabel>().text = "x"+reward.reward_amount;
				
				
				
				
			}
			else if(reward.reward_type == 3){
				// A piece shows the fragment image over the card face.
				parent.transform.Find("FragmentImage").gameObject.SetActive(true);
				parent.transform.Find("Label3").GetComponent<UILabel>().text = "x"+reward.reward_amount;
			}
		}
		parent.SetActive(true);
	}

	public void ShowTreasure(int type,List<Goods> goods)
	{

		// type becomes reward_type, so 1, 2 and 3 follow the initAward cases; goods past the fifth
		// are not shown.
		for(int i=0;i<5;i++)
		{
			if(i<goods.Count){
				DailyTaskManage.reward reward = new DailyTaskManage.reward();
				reward.reward_type = type;
				reward.reward_id = goods[i].id;
				reward.reward_amount = goods[i].amount;
				
				initAward(message2.transform.Find("goods"+(i+1)).gameObject,reward);
				
			}
			else{
				message2.transform.Find("goods"+(i+1)).gameObject.SetActive(false);
			}
		}
	}
}
