/*
 * Builds and runs the gacha menu: a horizontal strip of stand tabs, plus buy buttons for the
 * selected stand, each cloned from hidden template objects found by name under this object and its
 * parent. coInitialize is the entry point. It hides the templates, destroys clones from a previous
 * pass, waits a frame and fills the header labels. It then clones the tabs and buttons and
 * repositions both grids. Template lookups are cached in fields, and UnInitialize clears them
 * after deleting the clones. Update shows scroll arrows only when the content overflows, and while
 * a tab arrow is held it moves the strip through MoveTab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sollavo.Game.Gacha;

namespace SceneGacha
{
    public class GachaMenuPanel : MonoBehaviour
    {
        /// <summary>
        /// Cached references filled lazily by their getters on first use; UnInitialize sets them
        /// back to null so the next lookup searches the hierarchy again.
        /// </summary>
        private GameObject panelTab;
        private GameObject panelText;
        private GameObject panelBanner;

        /// <summary>
        /// Hidden tab templates, one per tab style, that AddGachaStandTabs clones;
        /// DeleteGameObjects skips them so they survive each rebuild.
        /// </summary>
        private GameObject gachaStandNormalTabBase;
        private GameObject gachaStandPremiumTabBase;
        private GameObject gachaStandNowTabBase;

        /// <summary>
        /// Hidden buy-button templates cloned by AddGachaBuyButtons; the challenge one is looked up
        /// again on every call to its getter rather than cached.
        /// </summary>
        private GameObject gachaNormalBuyButtonBase;
        private GameObject gachaChallengeBuyButtonBase;
        private GameObject gachaChallengeBuyNextBase;
        private GameObject gachaPremiumBuyButtonBase;
        private GameObject gachaMarathonBuyButtonBase;

        /// <summary>
        /// Set by the two Add methods when they finish; coInitialize waits for both before
        /// repositioning the grids.
        /// </summary>
        private bool isCompleteAddGachaStandTabs = false;
	    private bool isCompleteAddGachaBuyButtons = false;

        private GameObject arrowL;
        private GameObject arrowR;

        private GameObject offsetArrowUp;
        private GameObject offsetArrowDown;
        /// <summary>
        /// Counts of cloned buy buttons and tabs; Update uses them to decide whether scroll arrows
        /// are needed, and coInitialize resets both to 0.
        /// </summary>
        private int gachaBuyButtonCount = 0;

        private int gachaStandTabCount = 0;
        /// <summary>
        /// True while the matching tab arrow is held; MoveTab scrolls one step per frame while
        /// either is set.
        /// </summary>
        private bool isPressArrowL = false;
        private bool isPressArrowR = false;

	    /// <summary>
	    /// Finds the tab arrows under PanelTab and the button-list arrows under the parent once;
	    /// Update uses these references every frame.
	    /// </summary>
	    private void Awake() 
	    {
            arrowL = Util.Find(GetPanelTab(), "arrowL");
            arrowR = Util.Find(GetPanelTab(), "arrowR");

            offsetArrowUp = Util.Find(gameObject.transform.parent.gameObject, "offset_arrowUp");
            offsetArrowDown = Util.Find(gameObject.transform.parent.gameObject, "offset_arrowDown");
	    }

        void Update()
        {
            // Tab arrows show only with more than 4 tabs, and each only while the strip can still
            // scroll that way, e.g. 6 tabs at scrollValue 0 show arrowR alone.
            if (gachaStandTabCount > 0)
            {
                UIScrollBar scroller = Util.GetComponent<UIScrollBar>(Util.Find(GetPanelTab(), "Items"));
                arrowL.SetActive(4 < gachaStandTabCount && 0 < scroller.scrollValue);
                arrowR.SetActive(4 < gachaStandTabCount && scroller.scrollValue < 1 );

                MoveTab();
            }

            // The button list scrolls on this object's own scroll bar and needs arrows only beyond
            // 2 buttons.
            if (gachaBuyButtonCount > 0)
            {
                UIScrollBar scroller = Util.GetComponent<UIScrollBar>(this.gameObject);

                offsetArrowUp.SetActive(2 < gachaBuyButtonCount && 0 < scroller.scrollValue);
                offsetArrowDown.SetActive(2 < gachaBuyButtonCount && scroller.scrollValue < 1);
            }
        }

        /// <summary>
        /// Drops the poster texture cache whenever the menu is disabled, so the next
        /// GachaPoster.Initialize downloads again; Instance stays null until a GachaPoster has run
        /// Start.
        /// </summary>
        void OnDisable()
        {
            if (GachaPoster.Instance != null)
            {
                GachaPoster.Instance.ClearPosters();
            }
        }

        /// <summary>
        /// Coroutine that rebuilds the whole menu for the given stands. It needs at least one stand
        /// with isSelect set: only that branch calls AddGachaBuyButtons, and without it the wait
        /// loop below never ends.
        /// </summary>
        public IEnumerator coInitialize(List<GachaStand> gachaStands)
        {
            DebugTool.Log();
            GetGachaStandNormalTabBase().SetActive(false);
            GetGachaStandPremiumTabBase().SetActive(false);
            GetGachaStandNowTabBase().SetActive(false);
            GetGachaPremiumBuyButtonBase().SetActive(false);
            GetGachaNormalBuyButtonBase().SetActive(false);
            GetGachaMarathonBuyButtonBase().SetActive(false);

            // The challenge getter picks its template by status, so it is called for 0, 1 and 2 to
            // reach each variant.
            GetGachaChallengeBuyButtonBase(0).SetActive(false);
            GetGachaChallengeBuyButtonBase(1).SetActive(false);
            GetGachaChallengeBuyButtonBase(2).SetActive(false);
            GetGachaChallengeBuyNextBase().SetActive(false);

            gachaBuyButtonCount = 0;
            gachaStandTabCount = 0;
            isCompleteAddGachaStandTabs = false;
		    isCompleteAddGachaBuyButtons = false;

            isPressArrowL = false;
            isPressArrowR = false;

            // Removes clones from a previous pass before the counts start again at zero.
            DeleteGameObjects();

            // Unity destroys objects at the end of the frame, so waiting one frame lets the old
            // clones go before new ones are added and the grids repositioned.
            yield return 0;

            main.SetLabelText("aLabel_menuTitle", MasterDB.GetMessageGachaByCode("TITLE1"), this.gameObject.transform.parent.gameObject);
            main.SetLabelText("aLabel_menuTitle2", MasterDB.GetMessageGachaByCode("TITLE2"), this.gameObject.transform.parent.gameObject);

            UserData.UserInfo info = UserData.userData.info;
            // Without a card list, fixed numbers are shown in place of the user's card count,
            // friend points and gems.
            if (UserData.userData.card_list == null)
            {
                main.SetLabelText("LabelTextCardNum", string.Format("{0}/{1}", 4, info.card_max_limit), this.gameObject.transform.parent.gameObject);
                main.SetLabelText("LabelFriendPointNum", string.Format("{0}", 30), this.gameObject.transform.parent.gameObject);
                main.SetLabelText("LabelGemPointNum", string.Format("{0}", 0), this.gameObject.transform.parent.gameObject);
            }
            else
            {
                main.SetLabelText("LabelTextCardNum", string.Format("{0}/{1}", UserData.userData.card_list.Count, info.card_max_limit), this.gameObject.transform.parent.gameObject);
                main.SetLabelText("LabelFriendPointNum", string.Format("{0}", info.friend_point), this.gameObject.transform.parent.gameObject);
                main.SetLabelText("LabelGemPointNum", string.Format("{0}", info.gem), this.gameObject.transform.parent.gameObject);
            }

            AddGachaStandTabs(gachaStands);

            // Only selected stands get buy buttons, a description and a recommend button; if
            // several are selected, each adds its buttons and the last one's text remains.
            foreach (GachaStand gachaStand in gachaStands)
            {
                if (!gachaStand.isSelect)
                {
                    continue;
                }

                AddGachaBuyButtons(gachaStand.gachas);

                main.SetLabelText("contents/Label", gachaStand.gachaStandDescription, GetPanelText());

                GameObject button = Util.Find(GetPanelText(), "ButtonContents");

                GachaRecommendButton gachaRecommendButton = Util.AddComponentIfNotExist<GachaRecommendButton>(button);
                gachaRecommendButton.SetInfo(gachaStand);

                UIScrollBar scrollBar = Util.Find(GetPanelText(), "ScrollBarS").GetComponent<UIScrollBar>();
                scrollBar.scrollValue = 0;
            }
            
            // Both Add methods run to completion synchronously above, so when a stand is selected
            // this loop passes at once.
            while (!isCompleteAddGachaStandTabs || !isCompleteAddGachaBuyButtons)
            {
                yield return 0;
            }

            GameObject items = Util.Find(GetPanelTab(), "Items");
            UIScrollBar offsetScroller = Util.GetComponent<UIScrollBar>(this.gameObject);
            offsetScroller.scrollValue = 0;

            // Both scroll values were reset to 0 first, so the tab strip and button list open at
            // their start once shown and repositioned.
            SetActive(true);

            Util.GetComponent<UIGrid>(items).Reposition();
            Util.GetComponent<UIGrid>(this.gameObject).Reposition();

            // When the shop object exists, a successful gem purchase reactivates the gacha menu
            // task; UnInitialize removes this callback again.
            if (main.mainObj != null)
            {
                System.Action OnSuccessGemPurchase = new System.Action(()=>
                {
                    Context.gachaMain.taskMenu.ReActive();
                });


                Util.GetComponent<ShopMenu>(main.mainObj.gameObject).SetOnSuccessGemPurchase(OnSuccessGemPurchase);
            }
        }

        /// <summary>
        /// Tears the menu down in reverse of coInitialize: hide, destroy clones, forget cached
        /// references, then unregister the shop callback.
        /// </summary>
        public void UnInitialize()
        {
            DebugTool.Log();
            SetActive(false);
            DeleteGameObjects();

            panelTab = null;
            panelText = null;
            panelBanner = null;
            gachaStandNormalTabBase = null;
            gachaStandPremiumTabBase = null;
            gachaStandNowTabBase = null;
            gachaNormalBuyButtonBase = null;
            gachaPremiumBuyButtonBase = null;
            gachaMarathonBuyButtonBase = null;

            if (main.mainObj != null)
            {
                Util.GetComponent<ShopMenu>(main.mainObj.gameObject).SetOnSuccessGemPurchase(null);
            }
        }

        private GameObject GetPanelTab()
        {
            if (panelTab == null)
            {
                panelTab = Util.Find(gameObject.transform.parent.gameObject, "PanelTab");
            }
            return panelTab;
        }

        private GameObject GetPanelText()
        {
            if (panelText == null)
            {
                panelText = Util.Find(gameObject.transform.parent.gameObject, "PaneText");
            }
            return panelText;
        }

        private GameObject GetPanelBanner()
        {
            if (panelBanner == null)
            {
                panelBanner = Util.Find(gameObject.transform.parent.gameObject, "PanelBanner");
            }
            return panelBanner;
        }

        private GameObject GetGachaStandNormalTabBase()
        {
            if (gachaStandNormalTabBase == null)
            {
                gachaStandNormalTabBase = Util.Find(GetPanelTab(), "Button_normal");
            }
            return gachaStandNormalTabBase;
        }

        private GameObject GetGachaStandPremiumTabBase()
        {
            if (gachaStandPremiumTabBase == null)
            {
                gachaStandPremiumTabBase = Util.Find(GetPanelTab(), "Button_premium");
            }
            return gachaStandPremiumTabBase;
        }

        private GameObject GetGachaStandNowTabBase()
        {
            if (gachaStandNowTabBase == null)
            {
                gachaStandNowTabBase = Util.Find(GetPanelTab(), "Button_now");
            }
            return gachaStandNowTabBase;
        }

        /// <summary>
        /// Chooses the template a tab is cloned from. The selected stand uses the now style. Other
        /// stands are styled by how their first gacha is paid: friend points give the normal style
        /// and anything else premium. Unselected stands therefore need at least one gacha.
        /// </summary>
        private GameObject GetGachaStandTabBase(GachaStand gachaStand)
        {
            GameObject ret = null;

            if (gachaStand.isSelect)
            {
                ret = GetGachaStandNowTabBase();
            }
            else if (gachaStand.gachas[0].paymentValue == ConstCurrency.Info.FriendPoint.MstId)
            {
                ret = GetGachaStandNormalTabBase();
            }
            else
            {
                ret = GetGachaStandPremiumTabBase();
            }

            return ret;
        }

        private GameObject GetGachaPremiumBuyButtonBase()
        {
            if (gachaPremiumBuyButtonBase == null)
            {
                gachaPremiumBuyButtonBase = Util.Find(gameObject, "item01_premium");
            }
            return gachaPremiumBuyButtonBase;
        }

        private GameObject GetGachaNormalBuyButtonBase()
        {
            if (gachaNormalBuyButtonBase == null)
            {
                gachaNormalBuyButtonBase = Util.Find(gameObject, "item01_normal");
            }
            return gachaNormalBuyButtonBase;
        }

        /// <summary>
        /// When a gacha is given, the marathon template's coin icon is set to that gacha's currency
        /// image before cloning, so the clone carries the matching icon; the template keeps the
        /// last icon set.
        /// </summary>
        private GameObject GetGachaMarathonBuyButtonBase(Gacha gacha = null)
        {
            if (gachaMarathonBuyButtonBase == null)
            {
                gachaMarathonBuyButtonBase = Util.Find(gameObject, "item05_marathon");
            }

            if (gacha != null)
            {
                MasterDB.CurrencyImage currency = MasterDB.GetCurrencyImageById((int)gacha.paymentValue);
                Util.Find(gachaMarathonBuyButtonBase, "coin_icon").GetComponent<UISprite>().spriteName = currency.image;
            }

            return gachaMarathonBuyButtonBase;
        }

        /// <summary>
        /// Looks the template up again on every call and overwrites the field, so the field holds
        /// whichever variant was asked for last. Statuses other than the two named ones fall back
        /// to item03_challenge.
        /// </summary>
        private GameObject GetGachaChallengeBuyButtonBase(int gachaChallengeStatus)
        {
            if (gachaChallengeStatus == (int)Gacha.GachaChallengeStatus.CHALLENGE_START)
            {
               gachaChallengeBuyButtonBase = Util.Find(gameObject, "item03_challenge");
            }
            else if (gachaChallengeStatus == (int)Gacha.GachaChallengeStatus.CHALLENGE_END_IN)
            {
                gachaChallengeBuyButtonBase = Util.Find(gameObject, "item04_challengeResult");
            }
            else
            {
                gachaChallengeBuyButtonBase = Util.Find(gameObject, "item03_challenge");
            }

            return gachaChallengeBuyButtonBase;
        }

        private GameObject GetGachaChallengeBuyNextBase()
        {
            if (gachaChallengeBuyNextBase == null)
            {
                gachaChallengeBuyNextBase = Util.Find(gameObject, "ChallengeNext");
            }
            return gachaChallengeBuyNextBase;
        }

        /// <summary>
        /// Maps a gacha to its buy-button template. Currency payments become marathon by currency
        /// type, premium for the four listed currency ids, and normal otherwise. Challenge payments
        /// go by challenge status, and any other payment type uses normal.
        /// </summary>
        private GameObject GetGachaBuyButtonBase(Gacha gacha)
        {
            GameObject ret = null;

            if (gacha.paymentType == (int)SceneGachaMenu.UserGachaResponse.Gacha.PaymentType.CURRENCY)
            {
                MasterDB.Currency currency = MasterDB.GetCurrencyById((int)gacha.paymentValue);
                if (currency.currency_type == (int)ConstCurrency.CurrencyType.MARATHON_EMS)
                {
                    ret = GetGachaMarathonBuyButtonBase(gacha);
                }
                else if ((int)gacha.paymentValue == ConstCurrency.Info.Gem.MstId || (int)gacha.paymentValue == ConstCurrency.Info.Point.MstId || (int)gacha.paymentValue == ConstCurrency.Info.PointValuable.MstId || (int)gacha.paymentValue == ConstCurrency.Info.TicketValuableRare.MstId) 
                {
                    ret = GetGachaPremiumBuyButtonBase();    
                }
                else
                {
                    ret = GetGachaNormalBuyButtonBase();
                }
              
            }
            else if (gacha.paymentType == Gacha.PAYMENT_TYPE_CHALLENGE)
            {
                ret = GetGachaChallengeBuyButtonBase(gacha.gachaChallengeStatus);
            }
            else 
            {
                ret= GetGachaNormalBuyButtonBase();
            }

            return ret;
        }

        /// <summary>
        /// Clones one tab per stand, in list order, beside its template with the template's local
        /// transform, named 0001, 0002 and so on; zero padding keeps text order equal to number
        /// order, e.g. 0002 before 0010.
        /// </summary>
        public void AddGachaStandTabs(List<GachaStand> gachaStands)
        {
            int index = 0;
            foreach (GachaStand gachaStand in gachaStands)
            {
                GameObject baseObj = GetGachaStandTabBase(gachaStand);
                GameObject copyGachaStandTab = Instantiate(baseObj);

                copyGachaStandTab.transform.parent = baseObj.transform.parent;
                copyGachaStandTab.transform.localPosition = baseObj.transform.localPosition;
                copyGachaStandTab.transform.localRotation = baseObj.transform.localRotation;
                copyGachaStandTab.transform.localScale = baseObj.transform.localScale;

                GachaStandTab gachaStandTab = Util.AddComponentIfNotExist<GachaStandTab>(copyGachaStandTab);
                gachaStandTab.SetInfo(gachaStand);

                copyGachaStandTab.name = string.Format("{0:D4}", ++index);
                copyGachaStandTab.SetActive(true);

                gachaStandTabCount++;
            }

            isCompleteAddGachaStandTabs = true;
        }

        /// <summary>
        /// Clones a buy button for each gacha with stock above 0. Sold-out gachas get no button and
        /// use no index, so names stay consecutive, and numbering restarts at 0001 on each call.
        /// </summary>
        public void AddGachaBuyButtons(List<Gacha> gachas)
        {
            int index = 0;
            foreach (Gacha gacha in gachas)
            {
                if( gacha.stock <= 0 )
                {
                    continue;
                }

                GameObject baseObj = GetGachaBuyButtonBase(gacha);
                GameObject copyGachaBuyButton = Instantiate(baseObj);

                copyGachaBuyButton.transform.parent = baseObj.transform.parent;
                copyGachaBuyButton.transform.localPosition = baseObj.transform.localPosition;
                copyGachaBuyButton.transform.localRotation = baseObj.transform.localRotation;
                copyGachaBuyButton.transform.localScale = baseObj.transform.localScale;

                GachaBuyButton gachaBuyButton = Util.AddComponentIfNotExist<GachaBuyButton>(copyGachaBuyButton);
                copyGachaBuyButton.name = string.Format("{0:D4}", ++index);

                // Challenge gachas are filled through their own setter; all others use SetInfo.
                if (gacha.paymentType == Gacha.PAYMENT_TYPE_CHALLENGE)
                {
                    gachaBuyButton.SetInfoChallenge(gacha);
                }
                else
                {
                    gachaBuyButton.SetInfo(gacha);
                }

                gachaBuyButtonCount++;
            }

            isCompleteAddGachaBuyButtons = true;
        }

        /// <summary>
        /// Destroys every tab clone under Items and every buy-button clone under this object,
        /// keeping only the templates. The getters run inside the loops, so templates are found
        /// again here if their cache was cleared.
        /// </summary>
        public void DeleteGameObjects()
        {
            List<GameObject> items = Util.GetAllChild(Util.Find(GetPanelTab(), "Items"));
            foreach (GameObject item in items)
            {
                if (item == GetGachaStandNowTabBase())
                {
                    continue;
                }
                if (item == GetGachaStandNormalTabBase())
                {
                    continue;
                }
                if (item == GetGachaStandPremiumTabBase())
                {
                    continue;
                }

                Destroy(item);
            }

            List<GameObject> buttons = Util.GetAllChild(this.gameObject);
            foreach (GameObject button in buttons)
            {
                if (button == GetGachaPremiumBuyButtonBase())
                {
                    continue;
                }
                if (button == GetGachaNormalBuyButtonBase())
                {
                    continue;
                }
                if (button == GetGachaChallengeBuyButtonBase(0))
                {
                    continue;
                }
                if (button == GetGachaChallengeBuyButtonBase(1))
                {
                    continue;
                }
                if (button == GetGachaChallengeBuyButtonBase(2))
                {
                    continue;
                }
                if (button == GetGachaChallengeBuyNextBase())
                {
                    continue;
                }
                if (button == GetGachaMarathonBuyButtonBase())
                {
                    continue;
                }

                Destroy(button);
            }
        }

        public void SetActive(bool active)
        {
            this.gameObject.SetActive(active);
            GetPanelTab().SetActive(active);
            GetPanelText().SetActive(active);

            // The banner panel is only hidden here, never shown.
            if (!active)
            {
                GetPanelBanner().SetActive(active);
            }
        }

        /// <summary>
        /// Called with the pressed arrow; its name decides the direction, and any other name clears
        /// both flags.
        /// </summary>
        public void OnPressArrowLR(GameObject arrow)
        {
            isPressArrowL = arrow.name == "arrowL";
            isPressArrowR = arrow.name == "arrowR";
        }

        public void OnReleaseArrowLR()
        {
            isPressArrowL = false;
            isPressArrowR = false;
        }

        /// <summary>
        /// Steps the tab strip by 0.1 per frame toward the held arrow's end and releases the flag
        /// there. Going left from 0.25 gives 0.15, then 0.05, then -0.05 or a clamped 0. A value
        /// not above 0 is set to exactly 0 on the next pass, so the flag clears at most one frame
        /// later. The right arrow works the same way toward 1.
        /// </summary>
        public void MoveTab()
        {
            if (!isPressArrowL && !isPressArrowR)
            {
                return;
            }

            GameObject items = Util.Find(GetPanelTab(), "Items");
            UIScrollBar scroller = Util.GetComponent<UIScrollBar>(items);

            if (isPressArrowL)
            {
                scroller.scrollValue = (scroller.scrollValue > 0) ? scroller.scrollValue - 0.1f : 0;

                if (scroller.scrollValue == 0)
                {
                    isPressArrowL = false;
                }
            }

            if (isPressArrowR)
            {
                scroller.scrollValue = (scroller.scrollValue < 1.0f) ? scroller.scrollValue + 0.1f : 1.0f;

                if (scroller.scrollValue == 1.0f)
                {
                    isPressArrowR = false;
                }
            }
        }
    }
}
