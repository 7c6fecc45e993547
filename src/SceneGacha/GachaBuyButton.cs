/*
 * Drives one purchase button on the gacha screen. SetInfo or SetInfoChallenge copies a Gacha's
 * draw count, price and payment currency into fields and fills the button's labels, and Start
 * binds the click to OnButton or OnButtonChallenge by payment type. OnButton checks the matching
 * balance (gems, friend points or a marathon coin) against paymentAmountTotal and opens either a
 * shortage dialog or a confirm dialog. The confirm dialog's Yes handler hides the shared panels
 * and passes this button to Context.gachaMain.SwitchTaskBuy. Challenge buttons instead confirm,
 * open or close the challenge result panel according to gachaChallengeStatus, and Update draws a
 * countdown while the status is CHALLENGE_END_IN. Every dialog is shared UI found by name under
 * main.objectUIRoot2D and is reconfigured each time it opens.
 */
namespace SceneGacha {
using System;
using System.Collections.Generic;
using UnityEngine;


public class GachaBuyButton : MonoBehaviour
{
    public const int HEIGHT = 152;
    /// <summary>
    /// Hour at which the challenge window rolls over. Update counts down to 10:59:59, one second
    /// before this hour, and moves to the next day once the current hour has reached it; the
    /// challenge confirm text shows this hour minus one followed by ":59".
    /// </summary>
    public const int GACHA_CHALLENGE_START_HOUR = 11;
    public int gachaId;
    public int gachaStandId;
    public int gachaRoundMin;
    public int gachaRoundMax;
    private int _gachaRound;
    public int gachaRound
    {
        get
        {
            // Zero or negative means no round was given, so the getter falls back to
            // gachaRoundMin; for example _gachaRound 0 with gachaRoundMin 1 reads as 1, and every
            // label, price and task hand-off sees that fallback.
            return 0 < this._gachaRound ? this._gachaRound : this.gachaRoundMin;
        }
        set
        {
            this._gachaRound = value;
        }
    }
    /// <summary>
    /// Compared against Gacha.PAYMENT_TYPE_CHALLENGE and the CURRENCY payment type to pick both the
    /// click handler and the balance check.
    /// </summary>
    public int paymentType;
    /// <summary>
    /// For currency payments this holds the currency master id, cast to int for lookups and
    /// dictionary keys, not an amount.
    /// </summary>
    public long paymentValue;
    public int paymentAmount;
    /// <summary>
    /// A Gacha.GachaChallengeStatus value stored as int; it selects the branch in OnButtonChallenge
    /// and decides whether Update runs the countdown.
    /// </summary>
    public int gachaChallengeStatus;
    /// <summary>
    /// Only SetInfoChallenge assigns this; when it is non-null, Update parses it as the countdown
    /// deadline instead of using the next 10:59:59.
    /// </summary>
    public string gachaChallengeEnd;
    public List<GachaCard> challengeCardList;
    /// <summary>
    /// Gates the countdown in Update. Start sets it for a button already in CHALLENGE_END_IN, and
    /// Update clears it once the deadline has passed, which leaves the label at 00:00:00.
    /// </summary>
    private bool setTime = false;

    public string buyButtonMessage;

    /// <summary>
    /// When the draw count is fixed (min equals max), paymentAmount is used as the total as is;
    /// otherwise it is multiplied by gachaRound. Example: paymentAmount 50 and gachaRound 10 with
    /// range 1 to 10 gives 500, while a fixed range of 10 to 10 gives 50.
    /// </summary>
    public int paymentAmountTotal {
        get {
            if (this.gachaRoundMin == this.gachaRoundMax) {
                return this.paymentAmount;
            } else {
                return (this.paymentAmount * this.gachaRound);
            }
        }
    }

    /// <summary>
    /// Reads paymentType and gachaChallengeStatus, so these must be set before the object's first
    /// enabled frame or the other click handler is bound. setTime and lastRefreshTime are primed
    /// only here, so the countdown starts only for a button that is already CHALLENGE_END_IN when
    /// it starts.
    /// </summary>
    private void Start()
    {
        if (this.paymentType == Gacha.PAYMENT_TYPE_CHALLENGE) {
            if (this.gachaChallengeStatus == (int)Gacha.GachaChallengeStatus.CHALLENGE_END_IN)
            {
                setTime = true;
                this.lastRefreshTime = DateTime.Now;
            }
            main.SetButtonMessage(this.gameObject, "OnButtonChallenge", this.gameObject);
        } else {
            main.SetButtonMessage(this.gameObject, "OnButton", this.gameObject);
        }
    }

    DateTime lastRefreshTime;
    /// <summary>
    /// Rewrites LabelTime with the remaining HH:MM:SS whenever the clock reading differs from
    /// lastRefreshTime, which is practically every frame, until the deadline passes.
    /// </summary>
    private void Update()
    {
        if (this.paymentType == Gacha.PAYMENT_TYPE_CHALLENGE && this.gachaChallengeStatus == (int)Gacha.GachaChallengeStatus.CHALLENGE_END_IN)
        {
            DateTime now = DateTime.Now;
            DateTime limit = DateTime.Now;
            if (now != this.lastRefreshTime  && setTime)
            {
                int hour = now.Hour;
                // Without an explicit end, the deadline is 10:59:59 today before 11:00, and
                // 10:59:59 tomorrow from 11:00 on. Example: at 14:30:00 the limit becomes tomorrow
                // 10:59:59 and the label reads 20:29:59; at 09:00:00 it stays today and reads
                // 01:59:59.
                if (hour >= GACHA_CHALLENGE_START_HOUR)
                {
                    limit = limit.AddDays(1);
                }

                if(this.gachaChallengeEnd != null)
                {
                    // The parsed value replaces the computed day entirely; DateTime.Parse throws
                    // on a string it cannot read.
                    limit = DateTime.Parse(this.gachaChallengeEnd);
                }
                else {
                    limit = new DateTime(limit.Year, limit.Month, limit.Day, 10, 59, 59);    
                }
                TimeSpan diff = limit - now;
                // A deadline already passed gives a negative TimeSpan with negative components, so
                // the label is pinned at zero and setTime is cleared to stop further refreshes.
                // Only the hour, minute and second components are printed, so whole days in diff
                // do not appear.
                if(diff.Hours < 0 || diff.Minutes < 0 || diff.Seconds < 0)
                {
                    main.SetLabelText("LabelTime", "保持期限 " +"00:00:00", this.gameObject);
                    setTime = false;
                }
                else {
                    main.SetLabelText("LabelTime", "保持期限 " + diff.Hours.ToString("D2") + ":" + diff.Minutes.ToString("D2") + ":" + diff.Seconds.ToString("D2"), this.gameObject);
                }
                this.lastRefreshTime = DateTime.Now;
            }
        }
    }

    /// <summary>
    /// Fills the labels for a normal gacha, then hides the button when the user cannot pay for a
    /// multi-draw. Because the labels read gachaRound through its getter, a zero round from the
    /// Gacha displays gachaRoundMin.
    /// </summary>
    public void SetInfo(Gacha gacha)
    {
        this.gachaId = gacha.gachaId;
        this.gachaStandId = gacha.gachaStandId;
        this.gachaRoundMin = gacha.gachaRoundMin;
        this.gachaRoundMax = gacha.gachaRoundMax;
        this.paymentType = gacha.paymentType;
        this.paymentValue = gacha.paymentValue;
        this.paymentAmount = gacha.paymentAmount;
        this.gachaRound = gacha.gachaRound;
        this.gachaChallengeStatus = gacha.gachaChallengeStatus;
        this.buyButtonMessage = gacha.buyButtonMessage;
        this.challengeCardList = gacha.challenge;

        // The text is the draw count followed by a single-draw or multi-draw suffix from the
        // master messages, chosen by whether gachaRound equals Gacha.GACHA_MAX_ROUND_SINGLE.
        main.SetLabelText("LabelRound",
                          this.gachaRound
                          + (this.gachaRound == Gacha.GACHA_MAX_ROUND_SINGLE
                             ? MasterDB.GetMessageGachaByCode("BUY_BUTTON_ROUND_SINGLE")
                             : MasterDB.GetMessageGachaByCode("BUY_BUTTON_ROUND_MULTI")),
                          this.gameObject);
        main.SetLabelText("LabelMessage", this.buyButtonMessage, this.gameObject);

        // Shows the total price, so a variable-round gacha displays paymentAmount times
        // gachaRound.
        main.SetLabelText("LabelNum", "" + this.paymentAmountTotal, this.gameObject);
        bool visible = true;
        // For currency payments, only a friend-point multi-draw that the balance cannot cover is
        // hidden.
        if (this.paymentType == (int)SceneGachaMenu.UserGachaResponse.Gacha.PaymentType.CURRENCY)
        {
            MasterDB.Currency currency = MasterDB.GetCurrencyById((int)gacha.paymentValue);
            if ((int)this.paymentValue == ConstCurrency.Info.Gem.MstId
                || (int)this.paymentValue == ConstCurrency.Info.Point.MstId
                || (int)this.paymentValue == ConstCurrency.Info.PointValuable.MstId
                || (int)this.paymentValue == ConstCurrency.Info.TicketValuableRare.MstId
                || currency.currency_type == (int)ConstCurrency.CurrencyType.MARATHON_EMS
            ) {
                visible = true;
            }
            if ((int)this.paymentValue == ConstCurrency.Info.FriendPoint.MstId
                && 1 < this.gachaRound && UserData.userData.info.friend_point < this.paymentAmountTotal)
            {
                visible = false;
            }
        }
        else
        {
            // Non-currency payments are also measured against the friend-point balance. For
            // example, a 10-draw with a total of 2000 is hidden when friend_point is 1500, while a
            // single draw stays visible.
            if (1 < this.gachaRound && UserData.userData.info.friend_point < this.paymentAmountTotal)
            {
                visible = false;
            }
        }
        // Applied to the button's own GameObject, so a hidden button also stops running Update and
        // receiving clicks.
        this.gameObject.SetActive(visible);
    }

    /// <summary>
    /// Unlike SetInfo, this also stores gachaChallengeEnd, binds OnButtonChallenge itself and
    /// always shows the button. In CHALLENGE_END_IN the round, message and price labels are not
    /// written here; that state shows the countdown from Update instead.
    /// </summary>
    public void SetInfoChallenge(Gacha gacha)
    {
        this.gachaId = gacha.gachaId;
        this.gachaStandId = gacha.gachaStandId;
        this.gachaRoundMin = gacha.gachaRoundMin;
        this.gachaRoundMax = gacha.gachaRoundMax;
        this.paymentType = gacha.paymentType;
        this.paymentValue = gacha.paymentValue;
        this.paymentAmount = gacha.paymentAmount;
        this.gachaRound = gacha.gachaRound;
        this.buyButtonMessage = gacha.buyButtonMessage;
        this.gachaChallengeStatus = gacha.gachaChallengeStatus;
        this.gachaChallengeEnd = gacha.gachaChallengeEnd;
        this.challengeCardList = gacha.challenge;
        if (this.gachaChallengeStatus != (int)Gacha.GachaChallengeStatus.CHALLENGE_END_IN)
        {
            main.SetLabelText("LabelRound",
                              this.gachaRound
                              + (this.gachaRound == Gacha.GACHA_MAX_ROUND_SINGLE
                                 ? MasterDB.GetMessageGachaByCode("BUY_BUTTON_ROUND_SINGLE")
                                 : MasterDB.GetMessageGachaByCode("BUY_BUTTON_ROUND_MULTI")),
                              this.gameObject);
            main.SetLabelText("LabelMessage", this.buyButtonMessage, this.gameObject);

            // Challenge draws show a price of 0.
            main.SetLabelText("LabelNum", "" + 0, this.gameObject);
            if (this.gachaChallengeStatus == (int)Gacha.GachaChallengeStatus.RESTART)
            {
                // A RESTART status reveals the ChallengeNext child; nothing here hides it again
                // for other statuses.
                Util.Find(this.gameObject, "ChallengeNext").SetActive(true);
            }
        }
        main.SetButtonMessage(this.gameObject, "OnButtonChallenge", this.gameObject);
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Routes a normal-button click by payment currency. Gem, Point, PointValuable and
    /// TicketValuableRare are all checked against the gem balance, friend points also need free
    /// card box slots, and marathon-type currencies are checked against the per-currency coin
    /// dictionary.
    /// </summary>
    public void OnButton()
    {
        // Fetched before the branches because the marathon branch tests its currency_type.
        MasterDB.Currency currency = MasterDB.GetCurrencyById((int)this.paymentValue);
        if (paymentType == (int)SceneGachaMenu.UserGachaResponse.Gacha.PaymentType.CURRENCY &&
            ((int)paymentValue == ConstCurrency.Info.Gem.MstId
                || (int)paymentValue == ConstCurrency.Info.Point.MstId
                || (int)paymentValue == ConstCurrency.Info.PointValuable.MstId
                || (int)paymentValue == ConstCurrency.Info.TicketValuableRare.MstId))
        {
            if (UserData.userData.info.gem < this.paymentAmountTotal) {
                this.ShowShortageGemDialog();
            }
            else {
                this.ShowConfirmGemDialog();
            }
        }
        else if (paymentType == (int)SceneGachaMenu.UserGachaResponse.Gacha.PaymentType.CURRENCY && (int)paymentValue == ConstCurrency.Info.FriendPoint.MstId) { // フレンドポイントによるガチャ
            if (UserData.userData.info.friend_point < this.paymentAmountTotal) {
                this.ShowShortageFriendDialog();
            }
            else if (UserData.userData.card_box_free_num < this.gachaRound) {
                this.ShowCardBoxFullDialog();
            }
            else {
                this.ShowConfirmFriendDialog();
            }
        }
        else if (paymentType == (int)SceneGachaMenu.UserGachaResponse.Gacha.PaymentType.CURRENCY && currency.currency_type == (int)ConstCurrency.CurrencyType.MARATHON_EMS) { // マラソンポイントによるガチャ
            int marathonCoin = 0;
            // A missing coin entry leaves marathonCoin at 0, which is treated as a shortage.
            UserData.userData.info.marathonCoin.TryGetValue((int)paymentValue, out marathonCoin);
            if (marathonCoin < this.paymentAmountTotal) { 
                this.ShowShortageMarathonDialog();
            }
            else {
            this.ShowConfirmMarathonDialog();
            }
        }
        else {
            ShowUndefinedErrorDialog();
        }
    }

    /// <summary>
    /// Acts by status: CHALLENGE_START asks for confirmation, CHALLENGE_END_IN opens the challenge
    /// result panel and RESTART closes it. Any other status does nothing.
    /// </summary>
    public void OnButtonChallenge()
    {
        if (this.gachaChallengeStatus == (int)Gacha.GachaChallengeStatus.CHALLENGE_START)
        {
            this.ShowConfirmChallengeDialog();
        }
        else if (this.gachaChallengeStatus == (int)Gacha.GachaChallengeStatus.CHALLENGE_END_IN)
        {
            // ResultChallenge is looked up among the children of gachaMain's parent rather than
            // under this button. Its coInitialize coroutine receives every purchase parameter plus
            // the stored challenge card list.
            GameObject resultChallengePanel= Util.Find(Context.gachaMain.gameObject.transform.parent.gameObject, "ResultChallenge");
            ChallengeGachaResultPanel panel = Util.GetComponent<ChallengeGachaResultPanel>(resultChallengePanel);
            WebUtil.StartCorutine(panel.coInitialize(this.challengeCardList, this.gachaId, this.gachaStandId, this.gachaRound,this.paymentType,this.paymentValue,this.gachaChallengeStatus,this.paymentAmount));
        }
        else if (this.gachaChallengeStatus == (int)Gacha.GachaChallengeStatus.RESTART)
        {

            GameObject resultChallengePanel= Util.Find(Context.gachaMain.gameObject.transform.parent.gameObject, "ResultChallenge");
            if (resultChallengePanel.activeSelf)
            {
                resultChallengePanel.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Opens the shared confirm dialog in its premium layout, together with the gem balance panel.
    /// The premium Yes and Back buttons, and the hardware back key, are wired to this button's
    /// handlers; the plain message and both warnings are hidden so only the premium text shows.
    /// </summary>
    private void ShowConfirmGemDialog()
    {
        // GemPoint Panel
        GameObject panelGemPoint = Util.Find(main.objectUIRoot2D, "Panel(GemPoint)");
        main.SetLabelText("LabelGemPointNum", string.Format("{0}", UserData.userData.info.gem), panelGemPoint);

        // Confirm Dialog Panel
        GameObject panelGachaDialogue = Util.Find(main.objectUIRoot2D, "Panel(GachaDialogue)");
        GameObject message_Gacha = Util.Find(panelGachaDialogue, "Message_Gacha");
        GameObject message_PremiumGacha = Util.Find(panelGachaDialogue, "Message_PremiumGacha");
        GameObject message_Warning_GachaPt = Util.Find(panelGachaDialogue, "Message_WarningGachaPt");
        GameObject message_Warning_Gem = Util.Find(panelGachaDialogue, "Message_WarningGem");

        // The CONFIRM_DIALOG_GEM template receives the total price as format argument 0 and the
        // draw count as argument 1.
        main.SetLabelText("message", string.Format(MasterDB.GetMessageGachaByCode("CONFIRM_DIALOG_GEM"), this.paymentAmountTotal, this.gachaRound), message_PremiumGacha);
        main.SetLabelText("button_txt", MasterDB.GetMessageGachaByCode("CONFIRM_DIALOG_YES"), Util.Find(message_Gacha, "Button_Yes"));
        main.SetLabelText("button_txt", MasterDB.GetMessageGachaByCode("CONFIRM_DIALOG_NO"), Util.Find(message_Gacha, "Button_Back"));
        main.SetButtonMessage(Util.Find(message_PremiumGacha, "Button_Yes"), "OnButtonConfirmGemDialogYes", this.gameObject);
        main.SetButtonMessage(Util.Find(message_PremiumGacha, "Button_Back"), "OnButtonConfirmGemDialogBack", this.gameObject);

        panelGemPoint.SetActive(true);
        message_Gacha.SetActive(false);
        message_PremiumGacha.SetActive(true);
        message_Warning_GachaPt.SetActive(false);
        message_Warning_Gem.SetActive(false);
        panelGachaDialogue.SetActive(true);

        BackButtonController.SetTarget(this.gameObject, "OnButtonConfirmGemDialogBack");
    }

    /// <summary>
    /// Same premium dialog as the gem path, shown next to the marathon coin panel. That panel shows
    /// the user's count for this currency (0 when the dictionary has no entry) and the currency's
    /// icon sprite.
    /// </summary>
    private void ShowConfirmMarathonDialog()
    {
        // GemMarathon Panel
        GameObject panelGachaMarathon = Util.Find(main.objectUIRoot2D, "Panel(GachaMarathon)");
        int marathonCoin = 0;
        UserData.userData.info.marathonCoin.TryGetValue((int)this.paymentValue,out marathonCoin);
        main.SetLabelText("LabelGachaMarathonNum", string.Format("{0}", marathonCoin), panelGachaMarathon);
        MasterDB.CurrencyImage currencyImage = MasterDB.GetCurrencyImageById((int)this.paymentValue);

        UISprite sprite = Util.Find(panelGachaMarathon, "CoinIcon").GetComponent<UISprite>();
        sprite.spriteName = currencyImage.image;

        // Confirm Dialog Panel
        GameObject panelGachaDialogue = Util.Find(main.objectUIRoot2D, "Panel(GachaDialogue)");
        GameObject message_Gacha = Util.Find(panelGachaDialogue, "Message_Gacha");
        GameObject message_PremiumGacha = Util.Find(panelGachaDialogue, "Message_PremiumGacha");
        GameObject message_Warning_GachaPt = Util.Find(panelGachaDialogue, "Message_WarningGachaPt");
        GameObject message_Warning_Gem = Util.Find(panelGachaDialogue, "Message_WarningGem");

        main.SetLabelText("message", string.Format(MasterDB.GetMessageGachaByCode("CONFIRM_DIALOG_MARATHON"), this.paymentAmountTotal, this.gachaRound), message_PremiumGacha);
        main.SetLabelText("button_txt", MasterDB.GetMessageGachaByCode("CONFIRM_DIALOG_YES"), Util.Find(message_Gacha, "Button_Yes"));
        main.SetLabelText("button_txt", MasterDB.GetMessageGachaByCode("CONFIRM_DIALOG_NO"), Util.Find(message_Gacha, "Button_Back"));
        main.SetButtonMessage(Util.Find(message_PremiumGacha, "Button_Yes"), "OnButtonConfirmMarathonDialogYes", this.gameObject);
        main.SetButtonMessage(Util.Find(message_PremiumGacha, "Button_Back"), "OnButtonConfirmMarathonDialogBack", this.gameObject);
        panelGachaMarathon.SetActive(true);
        message_Gacha.SetActive(false);
        message_PremiumGacha.SetActive(true);
        message_Warning_GachaPt.SetActive(false);
        message_Warning_Gem.SetActive(false);
        panelGachaDialogue.SetActive(true);

        BackButtonController.SetTarget(this.gameObject, "OnButtonConfirmMarathonDialogBack");
    }


    /// <summary>
    /// Hides both panels and hands this button to GachaMain, which copies its purchase fields into
    /// the buy task and activates it.
    /// </summary>
    public void OnButtonConfirmMarathonDialogYes()
    {
        Util.Find(main.objectUIRoot2D, "Panel(GachaMarathon)").SetActive(false);
        Util.Find(main.objectUIRoot2D, "Panel(GachaDialogue)").SetActive(false);
        Context.gachaMain.SwitchTaskBuy(this);
    }

    public void OnButtonConfirmMarathonDialogBack()
    {
        // The back-key target is removed first so the back key no longer calls this handler once
        // the dialog is gone.
        BackButtonController.Remove();
        Util.Find(main.objectUIRoot2D, "Panel(GachaMarathon)").SetActive(false);
        Util.Find(main.objectUIRoot2D, "Panel(GachaDialogue)").SetActive(false);
    }

    /// <summary>
    /// Uses the premium layout and reuses the gem Yes and Back handlers, so confirming a challenge
    /// goes through OnButtonConfirmGemDialogYes into the buy task.
    /// </summary>
    private void ShowConfirmChallengeDialog()
    {
        // GemPoint Panel
        GameObject panelGemPoint = Util.Find(main.objectUIRoot2D, "Panel(GemPoint)");
        main.SetLabelText("LabelGemPointNum", string.Format("{0}", UserData.userData.info.gem), panelGemPoint);

        // Confirm Dialog Panel
        GameObject panelGachaDialogue = Util.Find(main.objectUIRoot2D, "Panel(GachaDialogue)");
        GameObject message_Gacha = Util.Find(panelGachaDialogue, "Message_Gacha");
        GameObject message_PremiumGacha = Util.Find(panelGachaDialogue, "Message_PremiumGacha");
        GameObject message_Warning_GachaPt = Util.Find(panelGachaDialogue, "Message_WarningGachaPt");
        GameObject message_Warning_Gem = Util.Find(panelGachaDialogue, "Message_WarningGem");

        // The template gets the draw count and a deadline string built from
        // GACHA_CHALLENGE_START_HOUR - 1 followed by ":59", which gives "10:59".
        main.SetLabelText("message",
                          string.Format(MasterDB.GetMessageGachaByCode("CONFIRM_DIALOG_TRY"), this.gachaRound ,(GACHA_CHALLENGE_START_HOUR -1)+":59"),
                          message_PremiumGacha);
        main.SetLabelText("button_txt", MasterDB.GetMessageGachaByCode("CONFIRM_DIALOG_YES"), Util.Find(message_Gacha, "Button_Yes"));
        main.SetLabelText("button_txt", MasterDB.GetMessageGachaByCode("CONFIRM_DIALOG_NO"), Util.Find(message_Gacha, "Button_Back"));
        main.SetButtonMessage(Util.Find(message_PremiumGacha, "Button_Yes"), "OnButtonConfirmGemDialogYes", this.gameObject);
        main.SetButtonMessage(Util.Find(message_PremiumGacha, "Button_Back"), "OnButtonConfirmGemDialogBack", this.gameObject);

        panelGemPoint.SetActive(true);
        message_Gacha.SetActive(false);
        message_PremiumGacha.SetActive(true);
        message_Warning_GachaPt.SetActive(false);
        message_Warning_Gem.SetActive(false);
        panelGachaDialogue.SetActive(true);

        BackButtonController.SetTarget(this.gameObject, "OnButtonConfirmGemDialogBack");
    }

    public void OnButtonConfirmGemDialogYes()
    {
        Util.Find(main.objectUIRoot2D, "Panel(GemPoint)").SetActive(false);
        Util.Find(main.objectUIRoot2D, "Panel(GachaDialogue)").SetActive(false);
        Context.gachaMain.SwitchTaskBuy(this);
    }

    public void OnButtonConfirmGemDialogBack()
    {
        BackButtonController.Remove();
        Util.Find(main.objectUIRoot2D, "Panel(GemPoint)").SetActive(false);
        Util.Find(main.objectUIRoot2D, "Panel(GachaDialogue)").SetActive(false);
    }

    /// <summary>
    /// Friend-point confirmation uses the plain Message_Gacha layout instead of the premium one,
    /// next to the friend-point balance panel.
    /// </summary>
    private void ShowConfirmFriendDialog()
    {
        // Gacha Point Panel
        GameObject panelGachaPt = Util.Find(main.objectUIRoot2D, "Panel(GachaPt)");
        main.SetLabelText("LabelGachaPtNum",
                          string.Format("{0}", UserData.userData.info.friend_point),
                          panelGachaPt);

        // Confirm Dialog Panel
        GameObject panelGachaDialogue = Util.Find(main.objectUIRoot2D, "Panel(GachaDialogue)");
        GameObject message_Gacha = Util.Find(panelGachaDialogue, "Message_Gacha");
        GameObject message_PremiumGacha = Util.Find(panelGachaDialogue, "Message_PremiumGacha");
        GameObject message_Warning_GachaPt = Util.Find(panelGachaDialogue, "Message_WarningGachaPt");
        GameObject message_Warning_Gem = Util.Find(panelGachaDialogue, "Message_WarningGem");

        // The text goes into message_Gacha here, with the total price and draw count as the two
        // format arguments.
        main.SetLabelText("message", string.Format(MasterDB.GetMessageGachaByCode("CONFIRM_DIALOG_FP"), this.paymentAmountTotal, this.gachaRound), message_Gacha);
        main.SetLabelText("button_txt", MasterDB.GetMessageGachaByCode("CONFIRM_DIALOG_YES"), Util.Find(message_Gacha, "Button_Yes"));
        main.SetLabelText("button_txt", MasterDB.GetMessageGachaByCode("CONFIRM_DIALOG_NO"), Util.Find(message_Gacha, "Button_Back"));
        main.SetButtonMessage(Util.Find(message_Gacha, "Button_Yes"), "OnButtonConfirmFriendDialogYes", this.gameObject);
        main.SetButtonMessage(Util.Find(message_Gacha, "Button_Back"), "OnButtonConfirmFriendDialogBack", this.gameObject);

        panelGachaPt.SetActive(true);
        message_Gacha.SetActive(true);
        message_PremiumGacha.SetActive(false);
        message_Warning_GachaPt.SetActive(false);
        message_Warning_Gem.SetActive(false);
        panelGachaDialogue.SetActive(true);

        BackButtonController.SetTarget(this.gameObject, "OnButtonConfirmFriendDialogBack");
    }

    public void OnButtonConfirmFriendDialogYes()
    {
        Util.Find(main.objectUIRoot2D, "Panel(GachaPt)").SetActive(false);
        Util.Find(main.objectUIRoot2D, "Panel(GachaDialogue)").SetActive(false);
        Context.gachaMain.SwitchTaskBuy(this);
    }

    public void OnButtonConfirmFriendDialogBack()
    {
        BackButtonController.Remove();
        Util.Find(main.objectUIRoot2D, "Panel(GachaPt)").SetActive(false);
        Util.Find(main.objectUIRoot2D, "Panel(GachaDialogue)").SetActive(false);
    }

    private void ShowShortageGemDialog()
    {
        main.SetShortageGemDialog();
    }


    /// <summary>
    /// Shows the coin panel with the current balance and icon, then a one-button general dialog.
    /// Its button and the back key both lead to OnButtonMarathonDialogNo, with the back target
    /// registered on main.mainObj by method name.
    /// </summary>
    private void ShowShortageMarathonDialog(){
        // Gacha Point Panel
        GameObject panelGachaMarathon = Util.Find(main.objectUIRoot2D, "Panel(GachaMarathon)");
        int marathonCoin=0;
        UserData.userData.info.marathonCoin.TryGetValue((int)this.paymentValue,out marathonCoin);
        main.SetLabelText("LabelGachaMarathonNum",
                          string.Format("{0}", marathonCoin),
                          panelGachaMarathon);
        MasterDB.CurrencyImage currencyImage = MasterDB.GetCurrencyImageById((int)this.paymentValue);
        UISprite sprite =Util.Find(panelGachaMarathon, "CoinIcon").GetComponent<UISprite>();
        sprite.spriteName = currencyImage.image;
        panelGachaMarathon.SetActive(true);
        BackButtonController.SetTarget(main.mainObj.gameObject, "OnButtonMarathonDialogNo");
        main.GeneralDialog1("", MasterMessage.GetMessage(MasterMessage.Situation.Gacha, "MARATHON_ERROR_MESSAGE"), MasterMessage.GetMessage(MasterMessage.Situation.Gacha, "MARATHON_ERROR_BUTTON_NO"),this.OnButtonMarathonDialogNo);
    }
     
    private void OnButtonMarathonDialogYes()
    {
        BackButtonController.Remove();
        Util.Find(main.objectUIRoot2D, "Panel(GachaMarathon)").SetActive(false);
        Util.Find(main.objectUIRoot2D, "Panel(GachaDialogue)").SetActive(false);
        main.mainObj.OnButtonMarathon();
    }

    /// <summary>
    /// Closes the coin panel and the confirm dialog; reached both from the general dialog callback
    /// and from the back key.
    /// </summary>
    private void OnButtonMarathonDialogNo()
    {
        BackButtonController.Remove();
        Util.Find(main.objectUIRoot2D, "Panel(GachaMarathon)").SetActive(false);
        Util.Find(main.objectUIRoot2D, "Panel(GachaDialogue)").SetActive(false);
    }

    private void ShowShortageFriendDialog()
    {
        main.SetShortageFpDialog();
    }

    private void ShowCardBoxFullDialog()
    {
        main.SetCardBoxFullDialog();
    }

    private void ShowUndefinedErrorDialog()
    {

    }
}
}
