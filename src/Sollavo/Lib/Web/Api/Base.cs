namespace Sollavo.Lib.Web.Api
{
    /// <summary>
    /// Shared part of the api classes.
    /// </summary>
    public static class Base
    {
        public static bool WaitCheck(bool showWaitPanel)
        {
            return WebUtil.WaitCheck(showWaitPanel);
        }
    }
}
