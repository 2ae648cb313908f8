/*
 * Sends an update carrying the account id, profile token, sname and sid through ClientProtocol,
 * and keeps the returned validated flag and age. Until onCallback runs, those results hold their
 * defaults of false and 0.
 */
namespace PELTARO
{
    public class UpdateFCMRequest : BaseRequest
    {
        public string accountId;
        public string profileToken;
        public string sname;
        public string sid;

        public bool validated { get; private set; }

        public int age { get; private set; }

        public UpdateFCMRequest(string accountId, string profileToken, string sname, string sid)
        {
            this.accountId = accountId;
            this.profileToken = profileToken;
            this.sname = sname;
            this.sid = sid;
        }

        public override void Request()
        {
            base.Request();

            ClientProtocol.Instance.UpdateFCM(accountId, profileToken, sname, sid, onCallback, this);
        }

        /// <summary>
        /// The accountId passed in here is ignored, so the field keeps the value given to the
        /// constructor.
        /// </summary>
        public void onCallback(string accountId, bool validated, int age)
        {
            this.validated = validated;
            this.age = age;

            m_isDone = true;
        }
    }
}
