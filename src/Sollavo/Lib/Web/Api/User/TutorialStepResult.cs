/*
 * Holds an answer's code and the tutorial step it reports.
 */
using LitJson;

namespace Sollavo.Lib.Web.Api.User
{
    public class TutorialStepResult : JsonData
    {
        public int code;
        /// <summary>A SollavoTutorial.Playing.TutorialMain.PHASE value.</summary>
        public int gameStep;
    }
}
