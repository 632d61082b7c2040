namespace LuaFramework.Manager
{
    /// <summary>
    /// The game's side of the native platform bridge (app version, alerts).
    /// </summary>
    public class ApiManager : AppView
    {
        /// <summary>
        /// The installed app's version code.
        /// </summary>
        public int GetVersionCode()
        {
            return NativeBridge.GetVersionCode();
        }

        /// <summary>
        /// Shows a native alert described by a NewVersionNotice in JSON.
        /// </summary>
        public void Alert(string json)
        {
            NativeBridge.Alert(json);
        }

        public void FacebookLogin()
        {
            NativeBridge.FacebookLogin();
        }

        public void FacebookShare()
        {
            NativeBridge.FacebookShare();
        }

        /// <summary>
        /// Asks for a Facebook user's profile.
        /// </summary>
        public void FacebookUser(string facebookId)
        {
            NativeBridge.FacebookUser(facebookId);
        }

        /// <summary>
        /// Asks for a Facebook user's picture.
        /// </summary>
        public void FacebookImage(string facebookId)
        {
            NativeBridge.FacebookImage(facebookId);
        }

        /// <summary>
        /// Starts the store's purchase of the product; the answer comes later.
        /// </summary>
        public void PayInApp(string buyKey)
        {
            NativeBridge.PayInApp(buyKey);
        }

        /// <summary>
        /// Opens the app's page in the store for a rating.
        /// </summary>
        public void StoreEval()
        {
            NativeBridge.StoreEval();
        }

        public void SentEmail(string address, string subject, string content)
        {
            NativeBridge.SentEmail(address, subject, content);
        }

        /// <summary>
        /// The store's answers to PayInApp, with the product's buy key.
        /// </summary>
        void OnPaySuccess(string buyKey)
        {
            facade.SendMessageCommand(NotiConst.STORE_BUY_SUCCESS, buyKey);
        }

        void OnPayFailed(string buyKey)
        {
            facade.SendMessageCommand(NotiConst.STORE_BUY_FAILED, buyKey);
        }

        /// <summary>
        /// The platform's answer to FacebookLogin: the player is signed in with that Facebook id,
        /// and the first sign-in gives the Facebook bonus.
        /// </summary>
        public void OnFacebookLogin(string facebookId)
        {
            PlayerInfo info = PlayerInfoManager.Instance.PlayerInfo;
            info.IsLogin = true;
            info._gateInfo.FacebookID = facebookId;
            if (!info.IsRewardFacebook)
            {
                info.IsRewardFacebook = true;
                info.AddGold(DataMgr.GetFacebookBox().bonus);
                facade.SendMessageCommand("gold", string.Empty);
            }
            PlayerInfoManager.Instance.SaveData();
            facade.SendMessageCommand("user_login_msg", string.Empty);
        }
    }
}
