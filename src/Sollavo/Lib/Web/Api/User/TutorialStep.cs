namespace Sollavo.Lib.Web.Api.User
{
    /// <summary>
    /// The tutorial phase that the server has recorded for the user.
    /// </summary>
    public static class TutorialStep
    {
        public static void Request()
        {
            WebUtil.Request("user/tutorial_step");
        }

        /// <summary>
        /// The answer of the request; only its code is set when the server could not be reached.
        /// </summary>
        public static TutorialStepResult Receive()
        {
            TutorialStepResult result = null;
            int code = WebUtil.ResponseData(delegate(string json)
            {
                result = JsonUtil.ToObject<TutorialStepResult>(json);
                return result.code;
            });
            if (result == null)
            {
                result = new TutorialStepResult();
                result.code = code;
            }
            return result;
        }
    }
}
