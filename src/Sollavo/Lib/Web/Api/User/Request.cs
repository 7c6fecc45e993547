namespace Sollavo.Lib.Web.Api.User
{
    public static class Request
    {
        /// <summary>
        /// Asks for the user's data; the server answers every part whatever the list holds.
        /// </summary>
        public static void GetUserData(Data.Type[] types)
        {
            WebUtil.Request("user/data");
        }
    }
}
