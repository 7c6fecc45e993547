using System;
using System.Collections;
using UnityEngine;

namespace SollavoTutorial.Playing
{
    /// <summary>
    /// The tutorial: plays its phases in order from the start phase, each showing its text (master message
    /// "tutorial_&lt;phase&gt;") and waiting for the player's tap on the tutorial's screen; each phase left is
    /// recorded with the server as the user's step. P99 is the end.
    /// </summary>
    public class TutorialMain : MonoBehaviour
    {
        public enum PHASE
        {
            P00 = 0,
            P01_00 = 1,
            P01_01 = 2,
            P99 = 99,
        }

        public bool IsTutorialEnd { get; private set; }

        /// <summary>
        /// The command the phase waits for; null when it waits for none.
        /// </summary>
        private TutorialCommandType? _WaitCommand;

        public IEnumerator Initialize(PHASE start, Action initCallback, Action endCallback)
        {
            IsTutorialEnd = false;
            initCallback();
            PHASE[] phases = (PHASE[])Enum.GetValues(typeof(PHASE));
            for (int i = Array.IndexOf(phases, start); phases[i] != PHASE.P99; i++)
            {
                Util.Find(gameObject, "Message").GetComponent<UILabel>().text =
                    MasterMessage.GetMessage(MasterMessage.Situation.ChineseVer, "tutorial_" + phases[i]);
                _WaitCommand = TutorialCommandType.TOUCH;
                while (_WaitCommand != null)
                {
                    yield return 0;
                }
                WebFunc.UserStep((int)phases[i + 1]);
                while (WebUtil.WaitCheck(true))
                {
                    yield return 0;
                }
                WebUtil.ResponseData(WebUtil.GetComData);
                WebUtil.SetWaitPanel(false);
            }
            IsTutorialEnd = true;
            endCallback();
        }

        /// <summary>
        /// A tap on the tutorial's screen.
        /// </summary>
        void OnClick()
        {
            if (_WaitCommand == TutorialCommandType.TOUCH)
            {
                _WaitCommand = null;
            }
        }

        /// <summary>
        /// Hides the tutorial, then calls back.
        /// </summary>
        public void MyDestroy(Action callback)
        {
            gameObject.SetActive(false);
            callback();
        }
    }
}
